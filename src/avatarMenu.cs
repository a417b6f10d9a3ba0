using UnityEngine;

// the avatar menu: keeps the items its preview wears
public class avatarMenu : MonoBehaviour {
	[Header("References")]
	public avatar avatarPicture;	// preview in this menu
	public avatar hubAvatarPicture;	// the player's avatar in the hub

	public void saveChanges () {
		bool changed = false;
		for (int i = 4; i < 8; i++) {	// the wearable parts
			categoryNames c = (categoryNames)i;
			int id = avatarPicture.itemIDs[i];
			if (id >= 0 && id != dummyValues.getAvatarItemID(c) && dummyValues.saveAvatar(c, id) == 0) {
				avatarConfigurator.updateAvatar(c, id, hubAvatarPicture);
				changed = true;
			}
		}
		if (changed)
			dummyValues.setUserStats();
	}
}
