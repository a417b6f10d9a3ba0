using UnityEngine;
using UnityEngine.UI;

// one step of an upgrade's progress bar: lit once that upgrade is bought
public class upgradeStates : MonoBehaviour {
	[Header ("References")]
	public Image fill;

	public void isActive (bool _active) {
		gameObject.SetActive (true);
		fill.enabled = _active;
	}

	public void activate () {
		isActive (true);
	}

	// the category has fewer upgrades than the bar has steps
	public void disable () {
		gameObject.SetActive (false);
	}
}
