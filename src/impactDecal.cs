using UnityEngine;

// the mark a shot leaves on the globe
public class impactDecal : GPSObject {
	[Header("References")]
	public Transform impact;	// the decal, scaled by the ammo's range
	public Animation anim;

	public void play () {
		anim.Play();
	}
}
