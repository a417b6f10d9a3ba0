/*
 * Displays a country flag and "country, city" text, with the country name localized and the key
 * used as fallback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class locationBar : MonoBehaviour {
	[NonSerialized]
	public string keyCountry;
	[NonSerialized]
	public string nameCity;

	[Header ("References")]
	public flag imgFlag;
	public Text txtLocation;

	public void refresh (string _keyCountry, string _nameCity) {
		keyCountry = _keyCountry;
		nameCity = _nameCity;
		// The flag updates only for a non-empty key, but the text is always rewritten.
		if (_keyCountry != string.Empty) {
			imgFlag.updateFlag (_keyCountry);
		}
		txtLocation.text = string.Format ("{0}, {1}", 
			localization.getLocalizedString (_keyCountry, _keyCountry), _nameCity);
	}
}
