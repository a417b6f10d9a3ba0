using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("")]
public class spriteParticle : MonoBehaviour
{
	public Image sprite; // Sprite image component reference.
	public Vector3 velocity = Vector3.zero; // Constant velocity to add onto the partice based on start position.
	public float randomValue; // Random value that remains the same during particle's lifecycle.
	public Vector3 startPos; // Position of the particle when it was initialized.
	public float lifetime; // Maximum lifetime of the particle.

	float restLifetime; // Remaining lifetime of the particle.
	Vector3 prevPos;
	public spriteParticleSystem m_System; // System that manages this particle.

	void Update()
	{
		doUpdate(Time.deltaTime);
	}

	public void doUpdate(float _deltaTime)
	{
		restLifetime -= _deltaTime;

		// An expired particle is handed back to the system and skips the rest of this update.
		if (restLifetime <= 0) {
			m_System.destroyParticle(this);
			return;
		}

		// Normalized age runs from 0 at birth to 1 at death: lifetime 2 with 0.5 left gives 0.75.
		float currentTime = 1 - restLifetime / lifetime;

		// Iterate through every active modules in the system and update its attributes.
		for (int i = 0; i < m_System.activeModules.Count; i++) {
			m_System.activeModules[i].update(this, _deltaTime, currentTime);
		}
		
		// Update its position based on simulation space and local scale of the parent canvas.
		if (m_System.simulationSpace == Space.Self) {
			transform.position += velocity * _deltaTime * m_System.transform.localScale.y;
		} else {
			transform.position = prevPos + velocity * _deltaTime * m_System.transform.localScale.y;
			prevPos = transform.position;
		}
	}

	public void init(spriteParticleSystem _system)
	{
		m_System = _system;
		lifetime = Random.Range(m_System.lifetimeMin, m_System.lifetimeMax);
		restLifetime = lifetime;
		randomValue = Random.value;
		startPos = transform.position;
		prevPos = startPos;
		velocity = Vector3.zero;

		if (sprite == null) {
			sprite = gameObject.AddComponent< Image >();
			sprite.raycastTarget = false;
		}

		// SetNativeSize runs only when the sprite changes.
		if (sprite.sprite != m_System.sprite) {
			sprite.sprite = m_System.sprite;
			sprite.SetNativeSize();
		}

		sprite.material = m_System.material;
		sprite.color = m_System.startColor;

		// Calculate particle size based on reference start size and parent canvas type and height.
		transform.localScale = (Vector3.one * Random.Range(m_System.startSizeMin, m_System.startSizeMax)) * (m_System.canvas.renderMode == RenderMode.ScreenSpaceCamera ? m_System.canvasTrans.rect.height / 1000 : 1);

		// Modules run last, so they see the defaults set above and can replace them.
		for (int i = 0; i < m_System.activeModules.Count; i++) {
			m_System.activeModules[i].init(this);
		}
	}
}
