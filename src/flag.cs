using UnityEngine;
using UnityEngine.UI;

// a country's flag: its cell (mapData country.flag) of the flag atlas, faded while not defeated
public class flag : MonoBehaviour {
	[Header("Atlas")]
	public int columns = 16;
	public int rows = 16;

	[Header("References")]
	public RawImage image;

	public void updateFlag (string _keyCountry) {
		updateFlag(_keyCountry, true);
	}
	public void updateFlag (string _keyCountry, bool _defeated) {
		int f = mapData.getCountry(_keyCountry).flag;
		image.uvRect = new Rect((float)(f % columns) / columns, 1 - (float)(f / columns + 1) / rows, 1f / columns, 1f / rows);
		image.color = new Color(1, 1, 1, _defeated ? 1 : 0.5f);
	}
}
