using UnityEngine;
using UnityEngine.UI;

// an avatar picture: one image per avatar part (categoryNames 0..7) and the country medal
public class avatar : MonoBehaviour {
	public bool player;	// the player's own picture (the hub's): shows the player's items and medal when its menu opens

	[Header("References")]
	public Image[] parts;
	public Image imgMedal;
	public GameObject silhouette;

	[System.NonSerialized]
	public int[] itemIDs = { -1, -1, -1, -1, -1, -1, -1, -1 };	// item shown per part

	void onOpen () {
		if (player) {
			updateAvatar(true);
			setMedal(dummyValues.returnCountryMedal());
		}
	}

	public void setMedal (int _medal) {
		imgMedal.sprite = spriteManager.returnSprite(spriteTypes.miscAchievementsMedals, _medal);
	}

	/// <summary>
	/// Hides the avatar behind a silhouette (unknown opponent)
	/// </summary>
	public void setSilhouette (bool _silhouette) {
		silhouette.SetActive(_silhouette);
		for (int i = 0; i < parts.Length; i++)
			parts[i].enabled = !_silhouette;
	}

	/// <summary>
	/// Shows the player's (true) or the enemy's (false) avatar items
	/// </summary>
	public void updateAvatar (bool _player) {
		for (int i = 0; i < parts.Length; i++) {
			categoryNames c = (categoryNames)i;
			avatarConfigurator.updateAvatar(c, _player ? dummyValues.getAvatarItemID(c) : dummyValues.enemyStats.itemIDsAvatar[i], this);
		}
	}
}
