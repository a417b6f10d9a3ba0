/*
 * Makes the sibling Animator ignore Time.timeScale.
 */
using UnityEngine;

public class animatorUnscaledTime : MonoBehaviour {

	void Start () {
		GetComponent<Animator> ().updateMode = AnimatorUpdateMode.UnscaledTime;
	}
}
