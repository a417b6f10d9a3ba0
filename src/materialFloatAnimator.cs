/*
 * Drives material float properties along animation curves while on is true, sampling each curve at
 * its own elapsed time, and offers setters for material vectors and floats.
 */
using System;
using UnityEngine;

public class materialFloatAnimator : MonoBehaviour
{
	[Serializable]
	public class shaderParam
	{ 
		public string shaderVariable;
		public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
		/// <summary>
		/// Not saved, so each parameter starts its curve at time 0 when loaded.
		/// </summary>
		[NonSerialized]
		public float currentTime = 0;
	}

	public bool on = true;
	public float onTimer;
	public shaderParam[] floatCurves;

	private Renderer render;
	/// <summary>
	/// When true, writes go to the shared material and change every renderer that uses it;
	/// otherwise Renderer.material gives this renderer its own copy.
	/// </summary>
	public bool sharedMaterial = true;

	void Awake()
	{
		render = GetComponent<Renderer>();
	}

	void Update()
	{
		if (on)
		{
			// A positive onTimer switches animation off after that many seconds; float.MinValue
			// keeps the countdown from running again if on is set later.
			if (onTimer > 0)
			{
				onTimer -= Time.deltaTime;
				if (onTimer <= 0)
				{
					onTimer = float.MinValue;
					on = false;
				}
			}
			for (int i = 0; i < floatCurves.Length; ++i) 
			{
				floatCurves[i].currentTime += Time.deltaTime;
				if (sharedMaterial)
				{
					render.sharedMaterial.SetFloat(floatCurves[i].shaderVariable, floatCurves[i].curve.Evaluate(floatCurves[i].currentTime));
				}
				else
				{
					render.material.SetFloat(floatCurves[i].shaderVariable, floatCurves[i].curve.Evaluate(floatCurves[i].currentTime));
				}
			}
		}
	}

	public void setVector(string _name, Vector4 _value)
	{
		if (render != null)
		{
			if (sharedMaterial)
			{
				render.sharedMaterial.SetVector(_name, _value);
			}
			else
			{
				render.material.SetVector(_name, _value);
			}
		}
	}

	public void setFloat(string _name, float _value)
	{
		if (render != null)
		{
			if (sharedMaterial)
			{
				render.sharedMaterial.SetFloat(_name, _value);
			}
			else
			{
				render.material.SetFloat(_name, _value);
			}
		}
	}
}
