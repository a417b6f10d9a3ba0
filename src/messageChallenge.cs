/*
 * Fills the challenge question with a localized title and text and the other player's name, level,
 * rank, avatar and medal, and keeps the caller's callback. A later button click closes the menu
 * and then answers that callback with true only for button 0.
 */
using UnityEngine;
using UnityEngine.UI;

// the question for an incoming challenge or friend request, with the other player's stats
public class messageChallenge : MonoBehaviour {
	[Header("References")]
	public Text txtTitle;
	public Text txtMessage;
	public Text txtName;
	public Text txtLevel;
	public Text txtRank;
	public avatar avatarPicture;

	public delegate void challengeCallback(bool _confirm);
	challengeCallback callback;

	public void setChallenger (string _headKey, string _textKey, dummyValues.friendStats _challenger, challengeCallback _callback) {
		txtTitle.text = localization.getLocalizedString(_headKey, _headKey);
		txtMessage.text = localization.getLocalizedString(_textKey, _textKey);
		txtName.text = _challenger.name;
		txtLevel.text = _challenger.level.ToString();
		txtRank.text = dummyValues.getStringValue(_challenger.rank);
		// The loop runs over the avatar's parts, so itemIDsAvatar needs at least that many
		// entries, and part i is updated as categoryNames value i.
		for (int i = 0; i < avatarPicture.parts.Length; i++)
			avatarConfigurator.updateAvatar((categoryNames)i, _challenger.itemIDsAvatar[i], avatarPicture);
		avatarPicture.setMedal(dummyValues.returnCountryMedal(_challenger.defeatedCountries));
		callback = _callback;
	}

	/// <summary>
	/// The buttons: 0 = yes, other no
	/// </summary>
	public void buttonClick (int _btnIndex) {
		// buttonClick needs setChallenger to have run first, or callback is still null.
		GetComponent<menu>().clickCloseButton();
		callback(_btnIndex == 0);
	}
}
