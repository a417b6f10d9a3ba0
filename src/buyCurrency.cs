/*
 * Shows which currency pack was bought and how much it adds, then closes its own menu after
 * showTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// shows the bought currency pack and what it gives, then closes its menu
public class buyCurrency : MonoBehaviour {
	[Header ("References")]
	public Image icon;
	public Text txtAmount;

	public float showTime = 2f;

	public void showAnimation (categoryNames _category, int _itemID) {
		icon.sprite = spriteManager.returnSprite (dummyValues.getSpriteType (_category, 0),
			dummyValues.getValue (_category, _itemID, dummyValues.itemData.spriteValue));
		txtAmount.text = "+" + dummyValues.getStringValue (dummyValues.getValue (_category, _itemID, dummyValues.itemData.effect));
		soundManager.play ("sfx_shop_buy_02");
		// Stopping any running close first means a second purchase within showTime restarts the
		// wait instead of closing early.
		StopAllCoroutines ();
		StartCoroutine (close ());
	}

	IEnumerator close () {
		yield return new WaitForSeconds (showTime);
		GetComponent<menu> ().clickCloseButton ();
	}
}
