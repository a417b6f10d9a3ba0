/*
 * Short-lived effect that colours its renderers with the material picked by type, which must be
 * set before Start, and destroys itself after timeout or when disabled.
 */
using UnityEngine;

public class dungFeedback : MonoBehaviour {
	public Renderer[] renderers0;
	public Renderer[] renderers1;

	public Material[] mats;
	[System.NonSerialized]
	public int type;

	public float timeout = 1.0f;

	void Start () {
		Destroy (this.gameObject, timeout);

		for (int i = 0; i < renderers0.Length; i++) {
			renderers0[i].material = mats[type];
		}

		for (int i = 0; i < renderers1.Length; i++) {
			// The array is copied, slot 1 replaced and assigned back, because writing into the
			// returned array alone does not reach the renderer.
			Material[] dungMat = renderers1[i].materials;
			dungMat[1] = mats[type];
			renderers1[i].materials = dungMat;
		}
	}
	
	void OnDisable(){
		// Destroy the gameObject.
		Destroy (gameObject);
	}

}
