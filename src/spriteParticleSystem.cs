/*
 * Emits UI particles. While emission is on, Update adds rate times the frame time to a running
 * total and emits its whole part, carrying the fraction over. Switching emission on through
 * emissionEnabled fires a burst first. Each particle is reused from a pool of deactivated ones or
 * created as a new child, placed at this object's position and set up by its own init.
 * destroyParticle deactivates it and returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// Particle system for the UI: its particles are Images (spriteParticle) under this object.
public class spriteParticleSystem : MonoBehaviour {
	[Header("Emission")]
	[SerializeField] bool emission = true;
	public float rate = 10f; // particles a second while emitting
	public int burst; // particles at once when the emission is switched on

	[Header("Particles")]
	public Sprite sprite;
	public Material material;
	public Color startColor = new Color (1f, 1f, 1f, 1f);
	public float startSizeMin = 1f;
	public float startSizeMax = 1f;
	public float lifetimeMin = 1f;
	public float lifetimeMax = 1f;
	public Space simulationSpace = Space.Self;

	[Header("References")]
	public Canvas canvas;
	[NonSerialized] public RectTransform canvasTrans;

	[NonSerialized] public List<spriteParticleModule> activeModules = new List<spriteParticleModule>();

	List<spriteParticle> pool = new List<spriteParticle>(); // dead particles to reuse
	float toEmit;

	public bool emissionEnabled
	{
		get { return emission; }
		set {
			// The burst fires only on an off-to-on change through this property; setting the field
			// in the inspector skips it.
			if (value && !emission)
				emit (burst);
			emission = value;
		}
	}

	void Awake () {
		canvasTrans = canvas.GetComponent<RectTransform> ();

		spriteParticleModule[] modules = GetComponents<spriteParticleModule> ();
		for (int i = 0; i < modules.Length; i++)
		{
			// Only modules enabled at Awake are collected; enabling one later does not add it.
			if (modules [i].enabled)
				activeModules.Add (modules [i]);
		}
	}

	void Update () {
		if (emission)
		{
			toEmit += rate * Time.deltaTime;
			// At rate 10 and 0.016 s frames, toEmit grows by 0.16 a frame, so the 7th frame emits
			// one particle and carries 0.12 over.
			int count = (int)toEmit;
			toEmit -= count;
			emit (count);
		}
	}

	void emit(int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			spriteParticle particle;
			if (pool.Count > 0)
			{
				particle = pool [pool.Count - 1];
				pool.RemoveAt (pool.Count - 1);
				particle.gameObject.SetActive (true);
			}
			else
			{
				GameObject obj = new GameObject ("spriteParticle");
				obj.transform.parent = transform;
				particle = obj.AddComponent<spriteParticle> ();
			}
			particle.transform.position = transform.position;
			particle.init (this);
		}
	}

	public void destroyParticle(spriteParticle _particle)
	{
		_particle.gameObject.SetActive (false);
		pool.Add (_particle);
	}
}
