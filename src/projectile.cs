/*
 * Flies a projectile in an arc between two coordinate pairs on a sphere around a given axis
 * transform, then spawns impact objects and removes or deactivates itself. fireProjectile creates
 * a copy of a prefab, and fireProjectilePool reuses a passed object and marks it pooled; both
 * store the path in the axis's local space and set the flight time. Each Update advances
 * projectileFactor from 0 toward 1, positions the object, steers the trail and feeds the shared
 * fakeParticles emitter. At 1 or more it spawns the impact, reveal and decal objects and calls
 * destroy. simulate runs Update synchronously in fixed steps up to the end of the flight, leaving
 * the impact to the next normal Update.
 */
using UnityEngine;

public class projectile : MonoBehaviour
{

    /// <summary>
    /// Receives the spawned decal object and the target coordinates; it is called only when a decal
    /// prefab was given.
    /// </summary>
    public delegate void onImpact(GameObject _decal, Vector2 _gps);

    /// <summary>
    /// Seconds the detached trail lives on after a non-pooled projectile is destroyed.
    /// </summary>
    public float trailDelay = 0.25f;

    [Header("Trail")]
    public ParticleSystem trail;

    public float trailForceMult = 1;

    public Transform ammoModel;

    /// <summary>
    /// Path start, end and midpoint in the local space of the parent axis; the midpoint's direction
    /// from the axis origin is the way the arc bulges.
    /// </summary>
    private Vector3 startPos = Vector3.zero;
    private Vector3 centerPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;

    [System.NonSerialized]
    public float projectileFactor = 0;
    [System.NonSerialized]
    public float projectileTime = 0;
    [System.NonSerialized]
    public float impactAngle = 0;

    private GameObject impactPrefab;
    private GameObject revealImpactPrefab;
    private GameObject impactDecalPrefab;

    [System.NonSerialized]
    public Vector2 gpsFrom = Vector2.zero;
    [System.NonSerialized]
    public Vector2 gpsTo = Vector2.zero;

    private onImpact onImpactCall = null;

    private const float minDuration = 2;
    private const float shotDurationMult = 1;

    private const float minHeight = 0.2f;
    private const float curviness = 4.5f;
    /// <summary>
    /// Shared trail emitter, and seconds left until the next emit.
    /// </summary>
    private fakeParticles sys = null;
    private float emitIn = 0;
    private ammoStats.ammoStat ammoStat = null;
    /// <summary>
    /// Set only by simulate; Update then uses fixed steps and stops at the end without spawning
    /// impacts.
    /// </summary>
    private bool doSimulate = false;

    /// <summary>
    /// When true, the projectile and its impact object are reused (activated and deactivated)
    /// instead of instantiated and destroyed.
    /// </summary>
    private bool pooled = false;

    void Update ()
    {
        float deltaTime = Time.deltaTime;
        if (doSimulate)
        {
            // A fixed 1/60 s step makes simulate advance evenly, whatever the frame time.
            deltaTime = 1f/60;
        }

        Vector3 prevLocalPosition = transform.localPosition;
        Vector3 prevPosition = transform.position;

        // With a 5 s flight at 60 frames per second, each frame adds about 0.0033, so the flight
        // ends after about 300 frames.
        projectileFactor += deltaTime / projectileTime;

        // This eases in and out along the straight line. At factor 0, sin(1.5π) = -1 gives t = 0;
        // at 0.5 it gives t = 0.5; at 1, sin(2.5π) = 1 gives t = 1.
        Vector3 trueProjectilePosition = Vector3.Lerp(startPos, endPos, (Mathf.Sin((projectileFactor + 1.5f) * Mathf.PI) + 1f) / 2f);
        // This lifts the point away from the axis origin by an amount that peaks at factor 0.5 and
        // is zero at the ends. For a local distance of 2, the peak is 1^4.5 + 0.2 = 1.2. Lerp
        // clamps, so a factor past 1 adds no height.
        trueProjectilePosition += centerPos.normalized * Mathf.Lerp(0, Mathf.Pow(Vector3.Distance(startPos, endPos) * 0.5f, curviness) + minHeight, Mathf.Sin(projectileFactor * Mathf.PI));
        transform.localPosition = trueProjectilePosition;

        // Spins the model 180 degrees per second backward about its x axis.
        ammoModel.Rotate(-180 * deltaTime, 0, 0);

        Vector3 trailForce = (prevLocalPosition - transform.localPosition).normalized * trailForceMult;
        // The motion is measured in the parent's local space, so it is taken to world space and
        // then into the trail's own space, because the force module is set to Local below.
        trailForce = this.trail.transform.InverseTransformDirection(transform.parent.TransformDirection(trailForce));

        if (!loadingScreen.isLoading)
        {
            var forceOverLifetime = trail.forceOverLifetime;
            if (!forceOverLifetime.enabled)
            {
                forceOverLifetime.enabled = true;
            }
            if (forceOverLifetime.space != ParticleSystemSimulationSpace.Local)
            {
                forceOverLifetime.space = ParticleSystemSimulationSpace.Local;
            }
            forceOverLifetime.x = trailForce.x;
            forceOverLifetime.y = trailForce.y;
            forceOverLifetime.z = trailForce.z;
        }

        // Emits a line segment from the previous to the current world position every
        // fakeParticles.lineEvery seconds.
        if (sys != null)
        {
            emitIn -= deltaTime;
            if (emitIn <= 0)
            {
                emitIn = fakeParticles.lineEvery;
                sys.emit(transform.position, projectileFactor, prevPosition);
            }
        }

        if (projectileFactor >= 1)
        {
            // The end of a simulated run only clears the flag; the factor stays at or above 1, so
            // the next normal Update spawns the impact.
            if (doSimulate)
            {
                doSimulate = false;
                return;
            }
            else if (impactPrefab != null)
            {
                GameObject impact;
                // When pooled, impactPrefab is an existing object that is moved and shown, not a
                // template.
                if (pooled)
                {
                    impact = impactPrefab;
                    impact.transform.parent = transform.parent;
                    impact.SetActive(true);
                }
                else
                {
                    impact = Instantiate(impactPrefab, Vector3.zero, Quaternion.identity, transform.parent);
                }
                
                impact.transform.localPosition = endPos;
                // The object faces the axis origin, is tilted 90 degrees, then turned about its
                // own y by the flight angle plus a half turn.
                impact.transform.LookAt(transform.parent);
                impact.transform.Rotate(-90, 0, 0);
                impact.transform.Rotate(0, impactAngle + 180, 0, Space.Self);
            }
            if (revealImpactPrefab != null)
            {
                GameObject impact = Instantiate(revealImpactPrefab, Vector3.zero, Quaternion.identity, transform.parent);
                impact.transform.localPosition = endPos;
                impact.transform.LookAt(transform.parent);
                if (ammoStat != null)
                {
                    // The size follows the reveal range; for example, a revealRange of 2000 gives
                    // 0.005 × 2 = 0.01. The float cast keeps the division from being integer
                    // division.
                    impact.transform.localScale = Vector3.one * 0.005f * ((float)ammoStat.revealRange / 1000);
                }
            }
            if (impactDecalPrefab != null)
            {
                GameObject impact = Instantiate(impactDecalPrefab, Vector3.zero, Quaternion.identity, transform.parent);

                impactDecal decalObj = impact.GetComponent<impactDecal>();
                decalObj.setGPSCoordinates(gpsTo);

                if (ammoStat != null)
                {
                    // A range of 500 gives a scale of 0.48 × 0.5 = 0.24.
                    decalObj.impact.localScale = Vector3.one * 0.48f * ((float)ammoStat.range / 1000);
                }
                
                // The callback runs only in this branch, so without a decal prefab it is never
                // called.
                if (onImpactCall != null)
                {
                    onImpactCall(impact, gpsTo);
                }
            }
            
            destroy();
        }
    }

    /// <summary>
    /// Clearing doSimulate also ends a running simulate loop. A pooled projectile is only hidden
    /// and keeps its trail; otherwise the trail is moved to the parent so it can finish for
    /// trailDelay seconds after the projectile is gone.
    /// </summary>
    public void destroy()
    {
        doSimulate = false;
        if (pooled)
        {
            gameObject.SetActive(false);
        }
        else
        {
            trail.transform.parent = transform.parent;
            Destroy(trail.gameObject, trailDelay);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs the whole flight in one call, about projectileTime × 60 Update calls.
    /// </summary>
    public void simulate()
    {
        doSimulate = true;
        while(doSimulate)
        {
            Update();
        }
    }

    public static projectile fireProjectile (Vector2 _gpsFrom, Vector2 _gpsTo, Transform _innerAxis, GameObject _prefab, GameObject _impactPrefab, GameObject _revealImpactPrefab, GameObject _impactDecalPrefab, float _scale, fakeParticles _globalTrail, ammoStats.ammoStat _stats, onImpact _onImpact)
    {
        // A point on a sphere of radius lossyScale.z around the axis: the angles rotate the
        // backward unit vector, then the axis rotation and position apply.
        Vector3 startPos = _innerAxis.rotation * Quaternion.Euler(_gpsFrom.x, -_gpsFrom.y, 0) * (new Vector3(0, 0, -1)) * _innerAxis.lossyScale.z + _innerAxis.position;
        Vector3 endPos = _innerAxis.rotation * Quaternion.Euler(_gpsTo.x, -_gpsTo.y, 0) * (new Vector3(0, 0, -1)) * _innerAxis.lossyScale.z + _innerAxis.position;
        // Pulls the start back from the target by 0.0001 × scale.
        startPos += (startPos-endPos).normalized * 0.01f * _scale * 0.01f;
        
        GameObject projectileObj = Instantiate(_prefab, startPos, Quaternion.identity, _innerAxis);
        projectileObj.transform.localScale = Vector3.one * _scale * 0.01f;
        projectile objScript = projectileObj.GetComponent<projectile>();
        // Flight seconds are the world distance plus 2; a distance of 3 gives 5 s.
        objScript.projectileTime = Vector3.Distance(startPos, endPos) * shotDurationMult + minDuration;
        objScript.startPos = _innerAxis.InverseTransformPoint(startPos);
        objScript.endPos = _innerAxis.InverseTransformPoint(endPos);
        objScript.centerPos = _innerAxis.InverseTransformPoint((startPos + endPos)/2);
        objScript.impactPrefab = _impactPrefab;
        objScript.revealImpactPrefab = _revealImpactPrefab;
        objScript.impactDecalPrefab = _impactDecalPrefab;
        objScript.gpsFrom = _gpsFrom;
        objScript.gpsTo = _gpsTo;
        // The flight angle is computed from target toward source, with y negated as in the
        // positions above.
        objScript.impactAngle = GPSObject.getAngleTowardsGPS(new Vector2(_gpsTo.x, -_gpsTo.y), new Vector2(_gpsFrom.x, -_gpsFrom.y));
        objScript.onImpactCall = _onImpact;
        objScript.sys = _globalTrail;
        objScript.ammoStat = _stats;
        return objScript;
    }

    public static projectile fireProjectilePool(Vector2 _gpsFrom, Vector2 _gpsTo, Transform _innerAxis, GameObject _prefab, GameObject _impactPrefab, GameObject _revealImpactPrefab, GameObject _impactDecalPrefab, float _scale, fakeParticles _globalTrail, ammoStats.ammoStat _stats, onImpact _onImpact)
    {
        Vector3 startPos = _innerAxis.rotation * Quaternion.Euler(_gpsFrom.x, -_gpsFrom.y, 0) * (new Vector3(0, 0, -1)) * _innerAxis.lossyScale.z + _innerAxis.position;
        Vector3 endPos = _innerAxis.rotation * Quaternion.Euler(_gpsTo.x, -_gpsTo.y, 0) * (new Vector3(0, 0, -1)) * _innerAxis.lossyScale.z + _innerAxis.position;
        startPos += (startPos - endPos).normalized * 0.01f * _scale * 0.01f;

        // The passed object itself is reparented and activated.
        GameObject projectileObj = _prefab;
        projectileObj.SetActive(true);
        projectileObj.transform.parent = _innerAxis;
        projectileObj.transform.position = startPos;
        projectileObj.transform.rotation = Quaternion.identity;
        projectileObj.transform.localScale = Vector3.one * _scale * 0.01f;
        projectile objScript = projectileObj.GetComponent<projectile>();
        objScript.projectileTime = Vector3.Distance(startPos, endPos) * shotDurationMult + minDuration;
        objScript.startPos = _innerAxis.InverseTransformPoint(startPos);
        objScript.endPos = _innerAxis.InverseTransformPoint(endPos);
        objScript.centerPos = _innerAxis.InverseTransformPoint((startPos + endPos) / 2);
        objScript.impactPrefab = _impactPrefab;
        objScript.revealImpactPrefab = _revealImpactPrefab;
        objScript.impactDecalPrefab = _impactDecalPrefab;
        objScript.gpsFrom = _gpsFrom;
        objScript.gpsTo = _gpsTo;
        objScript.impactAngle = GPSObject.getAngleTowardsGPS(new Vector2(_gpsTo.x, -_gpsTo.y), new Vector2(_gpsFrom.x, -_gpsFrom.y));
        objScript.onImpactCall = _onImpact;
        objScript.sys = _globalTrail;
        objScript.ammoStat = _stats;

        objScript.pooled = true;
        // A reused object keeps its old progress, so it is reset here; newly instantiated ones
        // start at 0.
        objScript.projectileFactor = 0;

        return objScript;
    }
}
