using System.Collections.Generic;
using UnityEngine;

// lists the countries in panels and marks the defeated ones on the country map
public class countryManager : MonoBehaviour {
	[Header("References")]
	public GameObject panelPrefab;	// a countryPanel
	public Transform panelParent;

	[System.NonSerialized]
	public bool showCountries;

	bool shown;

	void Update () {
		if (showCountries && !shown) {
			shown = true;
			// the names of the defeated countries, joined with ','
			List<string> defeated = new List<string>(PlayerPrefs.GetString(dummyValues.returnPrefsKey("defeatedCountries"), string.Empty).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
			mapData.updateCountryMap(defeated);
			foreach (mapData.defeatedCountries c in mapData.getAllCountries(defeated)) {
				GameObject panel = Instantiate(panelPrefab, Vector3.zero, Quaternion.identity, panelParent);
				panel.GetComponent<countryPanel>().refreshPanel(c.key, c.name, c.defeated);
			}
		}
	}
}
