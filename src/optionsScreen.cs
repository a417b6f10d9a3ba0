using UnityEngine;
using UnityEngine.UI;

// the options menu: its volume slider (soundManager.setMasterVolumeFromUI) is kept as PlayerPrefs "volume"
public class optionsScreen : MonoBehaviour {
	[Header("References")]
	public Slider sldVolume;

	void onOpen () {
		sldVolume.value = PlayerPrefs.GetFloat("volume", 1.0f);
	}

	public void save () {
		PlayerPrefs.SetFloat("volume", sldVolume.value);
	}
}
