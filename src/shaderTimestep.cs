/*
 * Feeds a speed-scaled running clock into a float shader property on one renderer material slot
 * every frame.
 */
using UnityEngine;

public class shaderTimestep : MonoBehaviour
{
	public string variableName = "_TimeStep";
	public float speed = 1;
	[Tooltip("Normalizes Timestep to 0-1.")]
	public bool normalized = false;
	public bool sharedMaterial = false;
	public int materialID = 0;

	Renderer render;
	float currentTime = 0;

	void Start()
	{
		render = GetComponent< Renderer >();
	}

	void Update()
	{
		currentTime += Time.deltaTime * speed;

		if (sharedMaterial) {
			// The remainder keeps the clock's sign, so 2.3 gives 0.3 but -2.3 gives -0.3.
			render.sharedMaterials[materialID].SetFloat(variableName, normalized ? (currentTime % 1) : currentTime);
		} else {
			render.materials[materialID].SetFloat(variableName, normalized ? (currentTime % 1) : currentTime);
		}
	}
}
