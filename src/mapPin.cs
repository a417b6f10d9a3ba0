using UnityEngine;

// a pin on the globe
public class mapPin : MonoBehaviour {
	[Header("References")]
	public Animation anim;

	// drops the pin again
	public void play () {
		anim.Play();
	}
}
