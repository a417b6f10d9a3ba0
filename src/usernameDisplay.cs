using UnityEngine;
using UnityEngine.UI;

// shows the player's name (and email)
public class usernameDisplay : MonoBehaviour {
	public bool withEmail;	// the account menu's display: the name and the email

	[Header("References")]
	public Text txtUsername;

	void onOpen () {
		showUsername(withEmail);
	}

	public void showUsername () {
		showUsername(false);
	}
	public void showUsername (bool _email) {
		txtUsername.text = dummyValues.playerStats.name;
		if (_email)
			txtUsername.text += System.Environment.NewLine + dummyValues.playerStats.email;
	}
}
