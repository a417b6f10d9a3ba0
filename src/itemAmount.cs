using UnityEngine.UI;

// an item button that shows how many of the item the player has (garden tools, item panels)
public class itemAmount : items {
	// shows the amount, lock and bought state again after they changed
	public void refresh () {
		refreshStatus ();
	}

	// switches this button's toggle on (the garden tool is chosen when its item panel closes)
	public void autoSelect () {
		GetComponent<Toggle> ().isOn = true;
	}
}
