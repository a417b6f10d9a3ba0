/*
 * Flickers a set of particle systems. After startDelay, every randomInterval seconds each system's
 * emission is switched on independently with probability randomOn, so 0.2 gives a 20% chance.
 */
using UnityEngine;

public class particleRandomizer : MonoBehaviour
{
	public ParticleSystem[] systems;
	public float randomInterval = 0.25f;
	public float randomOn = 0.2f;
	[SerializeField]
	private bool on = true;
	public float startDelay = 0.5f;

	private float lastInterval;
	private float currentDelay;

	public bool isOn
	{
		get
		{
			return on;
		}
		set
		{
			if (on != value)
			{
				on = value;
				// Turning off stops all emission at once, and turning on restarts the start delay
				// before rolling again.
				if (!on)
				{
					for (int i = 0; i < systems.Length; ++i)
					{
						var em = systems[i].emission;
						em.enabled = false;
					}
				}
				else
				{
					currentDelay = startDelay;
				}
			}
		}
	}

	private void Start()
	{
		if (on)
		{
			currentDelay = startDelay;
		}
	}

	private void Update()
	{
		if (currentDelay > 0)
		{
			currentDelay -= Time.deltaTime;
		}
		else if (on && Time.time >= lastInterval + randomInterval)
		{
			lastInterval = Time.time;
			for (int i = 0; i < systems.Length; ++i)
			{
				var em = systems[i].emission;
				em.enabled = Random.value < randomOn;
			}
		}
	}
}
