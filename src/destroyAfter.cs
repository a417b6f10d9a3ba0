/*
 * Destroys its GameObject after timeout, or with justDisable deactivates it after timeout on every
 * enable; otherwise disabling destroys it at once.
 */
using UnityEngine;
using System.Collections;

public class destroyAfter : MonoBehaviour {

	public bool justDisable;
	public float timeout = 1f;
	
	void Start () {
		if(!justDisable){
			Destroy (gameObject, timeout);
		}
		else{
			// OnEnable already started a timer before Start, so stopping it keeps one timer.
			StopAllCoroutines ();
			StartCoroutine (doDisable ());
		}
	}

	void OnEnable(){
		if(justDisable){
			StopAllCoroutines ();
			StartCoroutine (doDisable ());
		}
	}

	IEnumerator doDisable(){
		yield return new WaitForSeconds (timeout);
		gameObject.SetActive (false);
	}

	void OnDisable(){
		if(!justDisable){
			Destroy (gameObject);
		}
	}
}
