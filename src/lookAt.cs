/*
 * Turns this object every frame so that its forward axis points at target.
 */
using UnityEngine;

public class lookAt : MonoBehaviour
{
	public Transform target;

	void Update()
	{
		transform.LookAt(target);
	}
}
