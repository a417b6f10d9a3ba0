/*
 * Shows a harvester state with two objects: disabled hides both, off shows the off object, and on
 * shows the animated on object.
 */
using UnityEngine;

public class lightBulb : MonoBehaviour {

	[Header ("References")]
	public Animator on;
	public GameObject off;

	public void setStatus (harvesterManager.states _status) {
		switch (_status) {
		case harvesterManager.states.disabled:
			on.gameObject.SetActive (false);
			off.SetActive (false);
			break;
		case harvesterManager.states.off:
			on.gameObject.SetActive (false);
			off.SetActive (true);
			break;
		case harvesterManager.states.on:
			on.gameObject.SetActive (true);
			off.SetActive (false);
			break;
		// Any other state leaves both objects as they are.
		default:
			break;
		}
	}
}
