using UnityEngine;
using UnityEngine.UI;

// a toggle of the shop and the garden that plays the click sound when it is switched on
public class toggleButton : Toggle {
	[Header ("Sound")]
	public bool soundEnabled = true;

	protected override void Awake () {
		base.Awake ();
		onValueChanged.AddListener ((bool _isOn) => {
			if (_isOn && soundEnabled) {
				soundManager.play ("sfx_button_click_01");
			}
		});
	}
}
