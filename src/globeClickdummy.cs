/*
 * A Unity behaviour that spins a globe made of two transforms under mouse drags and flies a
 * projectile between a launch point and a target, each given as an angle pair. Dragging gives one
 * axis a turn speed, which then decays every frame. While a projectile is in flight, turning stops
 * and the projectile moves along an arc until it lands and spawns an impact and a decal. The
 * on-screen sliders move the launch point, and the buttons fire or set the target from the globe's
 * current rotation.
 */
using UnityEngine;

public class globeClickdummy : MonoBehaviour {


	[Header("Axis")]
	public Transform turnX;
	public Transform turnY;

	[Header("Globe turning")]
	public float turnSpeedX = 8;
	public float turnSpeedY = 6;
	public float breakSpeedX = 2;
	public float breakSpeedY = 10;
	private bool dragging;

	private Vector3 lastMousePos = Vector3.zero;
	/// <summary>
	/// Tilt limit for turnX in degrees, applied in both directions.
	/// </summary>
	private float maxYrot = 80;

	private float currentTurnSpeedX;
        private float currentTurnSpeedY;

		/// <summary>
		/// Angle pairs are applied as Euler(x, -y, 0) to the catapult, the pin parents and the shot
		/// directions.
		/// </summary>
		Vector2 from = new Vector2(48.137f, 11.584f);
		Vector2 to = Vector2.zero;

	[Header("Pins")]
	public Animation catapult;
	public mapPin pinTo;

	[Header("Prefabs")]
	public GameObject projectile;
	public GameObject impact;
	public GameObject impactDecal;

	private GameObject activeProjectile;
	private Vector3 shootStartPos;
	private Vector3 shootEndPos;
	private Vector3 shootCenter;
	private float projectileFactor;
	private float projectileTime = 1;

		void Start () {
			setTarget(new Vector2(25.699f, 32.64f));
		}

	void Update () {

		// Reapplied every frame so slider edits move the catapult at once.
		catapult.transform.parent.localEulerAngles = new Vector3(from.x, -from.y, 0);

		if (activeProjectile == null){
			if(dragging){
				// Delta is a screen fraction, and only the dominant axis gets speed: a 100 px drag
				// right on a 1000 px screen gives change.x = -0.1, so X speed is 8 * -0.1 = -0.8.
				Vector3 change = lastMousePos - Input.mousePosition;
				change.x = Mathf.Clamp(change.x / Screen.width, -1, 1);
				change.y = Mathf.Clamp(change.y / Screen.height, -1, 1);

				if (Mathf.Abs(change.x) > Mathf.Abs(change.y)){
					currentTurnSpeedX = turnSpeedX * change.x;
					currentTurnSpeedY = 0;
				} else if (Mathf.Abs(change.x) < Mathf.Abs(change.y)){
					currentTurnSpeedY = turnSpeedY * change.y;
					currentTurnSpeedX = 0;
				} else {
					currentTurnSpeedX = 0;
						currentTurnSpeedY = 0;
				}
				lastMousePos = Input.mousePosition;
			}
		} else {
			currentTurnSpeedX = 0;
			currentTurnSpeedY = 0;

			// Runs from 0 to 1 over projectileTime seconds.
			projectileFactor += Time.deltaTime / projectileTime;

			// Slerping the offsets from shootCenter bends the path into an arc around that centre.
			activeProjectile.transform.position = shootCenter + Vector3.Slerp(shootStartPos - shootCenter, shootEndPos - shootCenter, projectileFactor);

			if (projectileFactor >= 1){
				//destroy projectile
				activeProjectile.GetComponent<projectile>().destroy();
				activeProjectile = null;

				//instantiate impact
				GameObject _hit = Instantiate(impact, shootEndPos, Quaternion.identity, turnY);
				_hit.transform.LookAt(Vector3.zero);
				// After LookAt aims forward at the origin, this tilt makes local up point away
				// from the globe centre.
				_hit.transform.Rotate(-90,0,0);
				Destroy(_hit, 1.9f);

				//instantiate impactDecal
				GameObject _impactDecal = Instantiate(impactDecal, Vector3.zero, Quaternion.identity, turnY);
				impactDecal _impactDecalScript = _impactDecal.GetComponent<impactDecal>();
				_impactDecalScript.setGPSCoordinates(to);
				_impactDecalScript.play();
			}
		}

		if (currentTurnSpeedX != 0){
			// The scale of 1000 turns the small drag-based speed into degrees per second around
			// world Y.
			turnY.Rotate(0, Time.deltaTime * currentTurnSpeedX * 1000, 0, Space.World);
		}

		if (currentTurnSpeedY != 0){
			float change = Time.deltaTime * -currentTurnSpeedY * 1000;

			Vector3	_euler = turnX.localEulerAngles;

			// Unity reports 0..360. Values near horizontal are mapped to a signed range, so 350
			// becomes -10.
			if (_euler.x < 90 || _euler.x > 270){
				if (_euler.x > 180)
				_euler.x -= 360;
			}

			// Stops 0.01 short of the limit. At -75 with change -10, change becomes -79.99 + 75 =
			// -4.99.
			if (_euler.x > -maxYrot && _euler.x + change <= -maxYrot)
				change = -(maxYrot - 0.01f) - _euler.x;

			if (_euler.x < maxYrot && _euler.x + change >= maxYrot)
				change = maxYrot - 0.01f - _euler.x;

			turnX.Rotate(change, 0, 0, Space.World);
			_euler = turnX.localEulerAngles;

			if (_euler.x < 90 || _euler.x > 270){
				if (_euler.x > 180)
					_euler.x -= 360;
			}

			// If the tilt still ends up past the limit, it is clamped and vertical spin stops.
			if (_euler.x < -maxYrot || _euler.x > maxYrot){
				_euler.x = Mathf.Clamp(_euler.x, -maxYrot, maxYrot);
				currentTurnSpeedY = 0;
			}

			// Converted back to 0..360 before it is written.
			if (_euler.x < 0)
				_euler.x += 360;

			turnX.localEulerAngles = _euler;
		}

		if (currentTurnSpeedX != 0)
                currentTurnSpeedX = Mathf.Lerp(currentTurnSpeedX, 0, Time.deltaTime * breakSpeedX);

		if (currentTurnSpeedY != 0)
				currentTurnSpeedY = Mathf.Lerp(currentTurnSpeedY, 0, Time.deltaTime * breakSpeedY);

	}

		void OnGUI () {
			GUI.BeginGroup(new Rect(5, 5, 400, 500));

				GUI.Label(new Rect(0, 0, 100, 20), "Schuss von");
				float _newFromX = GUI.HorizontalSlider(new Rect(0, 25, 300, 20), from.x, -180, 180);
				GUI.Label(new Rect(305, 20, 100, 20), from.x.ToString("#0.000"));
				float _newFromY = GUI.HorizontalSlider(new Rect(0, 50, 300, 20), from.y, -180, 180);
				GUI.Label(new Rect(305, 45, 100, 20), from.y.ToString("#0.000"));

			GUI.EndGroup();

			// setTarget is called with an unchanged target, so only the catapult's heading is
			// recomputed.
			if (_newFromX != from.x || _newFromY != from.y){
				from.x = _newFromX;
				from.y = _newFromY;

				setTarget(to);
			}

			// Both buttons are disabled while a projectile is in flight.
			GUI.enabled = (activeProjectile == null);

			if (GUI.Button(new Rect(5, 80, 100, 30), "Feuer")){
				fire();
			}

			if (GUI.Button(new Rect(110, 80, 100, 30), "Ziel setzen")){
				setTarget(new Vector2(-turnX.localEulerAngles.x, turnY.localEulerAngles.y));
			}

			GUI.enabled = true;
		}

		void OnMouseDrag () {
			// Only the first drag frame resets lastMousePos, so the first delta is zero.
			if (!dragging)
				lastMousePos = Input.mousePosition;

			dragging = true;
		}

		void OnMouseDown () {
			OnMouseDrag();
		}

		void OnMouseUp () {
			dragging = false;
		}

	void fire() {
		// Both ends are -Z rotated by their angle pair and then by the globe's current yaw.
		shootStartPos = turnY.rotation * Quaternion.Euler(from.x, -from.y, 0) * new Vector3(0, 0, -1);
		shootEndPos = turnY.rotation * Quaternion.Euler(to.x, -to.y, 0) * new Vector3(0, 0, -1);

		// The start is pushed 0.07 further away from the target.
		shootStartPos = shootStartPos + (shootStartPos - shootEndPos).normalized * 0.07f;

		// The arc centre is the midpoint moved 10% toward the origin.
		shootCenter = Vector3.Lerp((shootStartPos + shootEndPos) / 2, Vector3.zero, 0.1f);
		projectileFactor = 0;

		// Flight lasts 3 seconds per unit of distance.
		projectileTime = Vector3.Distance(shootStartPos, shootEndPos) * 3;

		activeProjectile = Instantiate(projectile, shootStartPos, Quaternion.identity);

		catapult.Play();
	}

	void setTarget(Vector2 _to) {

		// The pin moves and plays only when the target actually changes.
		if (to != _to){
			to = _to;
			pinTo.transform.parent.localEulerAngles = new Vector3(to.x, -to.y, 0);
			pinTo.play();
		}

		Vector3 _shootStartRot = turnY.rotation * Quaternion.Euler(from.x, -from.y, 0) * new Vector3(0, 0, -1);
		Vector3 _shootEndRot = turnY.rotation * Quaternion.Euler(to.x, -to.y, 0) * new Vector3(0, 0, -1);

		Vector3 _dif = _shootStartRot - _shootEndRot;
		// Atan gives -90..90 degrees, and the sign of _dif.y picks which ±90 offset turns the
		// catapult toward the target.
		float _difRot = Mathf.Atan(_dif.x / _dif.y) * Mathf.Rad2Deg;

		Vector3 _catapultEuler = catapult.transform.eulerAngles;
		_catapultEuler.z = _difRot - 90 * ((_dif.y < 0) ? -1 : 1);
		catapult.transform.eulerAngles = _catapultEuler;
	}
}
