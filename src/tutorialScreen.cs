using System;
using UnityEngine;
using UnityEngine.UI;

// the tutorial menu's speech bubble; a click on it goes on with the tutorial
public class tutorialScreen : MonoBehaviour {
	[Header("References")]
	public Text txtBubble;
	public RectTransform bubble;
	public RectTransform[] places;	// where a bubble can stand (its top)

	[NonSerialized]
	public explanationManager expManager;

	/// <summary>
	/// Shows a bubble's text at place _top (-1 keeps the place), mirrored to the right if _right
	/// </summary>
	public void refreshBubble (string _locaKey, int _top, bool _right) {
		txtBubble.text = localization.getLocalizedString(_locaKey, _locaKey);
		if (_top >= 0)
			bubble.position = places[_top].position;
		bubble.localScale = new Vector3(_right ? -1 : 1, 1, 1);
		txtBubble.transform.localScale = bubble.localScale;	// keeps the text readable
	}

	// the screen's button
	public void click () {
		expManager.checkPhase();
	}
}
