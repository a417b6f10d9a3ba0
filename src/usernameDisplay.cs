using UnityEngine;
using UnityEngine.UI;

// shows the player's name (and email)
public class usernameDisplay : MonoBehaviour {
	[Header("References")]
	public Text txtUsername;

	public void showUsername () {
		showUsername(false);
	}
	public void showUsername (bool _email) {
		txtUsername.text = dummyValues.playerStats.name;
		if (_email)
			txtUsername.text += System.Environment.NewLine + dummyValues.playerStats.email;
	}
}
