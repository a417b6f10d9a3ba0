/*
 * Shows a localized text and, once refreshNotificaton restarts its countdown of delay seconds,
 * asks the menu's manager to close it on layer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// a short text on a menu that closes itself after its delay (menuManager.openNotification)
public class notification : MonoBehaviour {
	[Header("References")]
	public Text txtNotification;

	[NonSerialized]
	public string keyNotification = string.Empty;
	[NonSerialized]
	public float delay;
	[NonSerialized]
	public int layer;

	float closeIn;

	public void refreshNotificaton () {
		txtNotification.text = localization.getLocalizedString(keyNotification, keyNotification);
		closeIn = delay;
	}

	void Update () {
		// A delay of zero or less never closes it, since the countdown only runs while above 0.
		if (closeIn > 0) {
			closeIn -= Time.deltaTime;
			if (closeIn <= 0) {
				menu m = GetComponent<menu>();
				m.manager.closeMenuCallback(layer, m);
			}
		}
	}
}
