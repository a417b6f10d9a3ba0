using UnityEngine;
using System.Collections.Generic;

// Keeps the parameters set on its animator and sets them again when the object is enabled (an inactive animator forgets them).
public class animatorParameter : MonoBehaviour {
	Dictionary<string, int> ints = new Dictionary<string, int>();

	void OnEnable () {
		foreach (KeyValuePair<string, int> pair in ints)
		{
			GetComponent<Animator> ().SetInteger (pair.Key, pair.Value);
		}
	}

	public void setInt(string _name, int _value)
	{
		ints [_name] = _value;
		if (gameObject.activeInHierarchy)
			GetComponent<Animator> ().SetInteger (_name, _value);
	}
}
