/*
 * Displays a country's name and flag and, when clicked, moves the globe to that country's GPS
 * position with its highlight color. refreshPanel must run first, because the click uses the key
 * it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class countryPanel : MonoBehaviour, IPointerClickHandler
{
	public bool defeated;
	public bool visibleOnStart;
	[Header("References")]
	public Text txtName;
	public flag rawFlag;
	public RectTransform rect;
	string keyCountry;

	public void refreshPanel(string _keyCountry, string _name, bool _defeated)
	{
		defeated = _defeated;
		keyCountry = _keyCountry;
		if (_name == string.Empty)
		{
			txtName.text = localization.getLocalizedString(_keyCountry, _keyCountry) ;
		}
		else
		{
			txtName.text = _name;
		}
		
		rawFlag.updateFlag (_keyCountry, _defeated);
		// Defeated countries get a fully opaque name, the others a half transparent one.
		if (_defeated)txtName.color = new Color(0.2f,0.2f,0.2f,1.0f);else txtName.color = new Color(0.2f,0.2f,0.2f,0.5f);
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		hubGlobe.instance.gotoGPS (mapData.getCountryGPS (keyCountry),mapData.getCountry (keyCountry).highlightColor);
	}
}
