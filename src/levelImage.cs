/*
 * Shows a level number and its emblem tier. setLevel writes both at once, while refreshLevel
 * animates the change. The tierUp and levelUp triggers play, the animation events aeTierUP and
 * aeLevelUP commit the new values, and the text updates after a 0.75 s delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class levelImage : MonoBehaviour {
	public bool playerLevel;

	[Header ("References")]
	public playerStats topBar;
	public Image imgEmblem;
	public Text txtLevel;
	public Animator anim;

	Sprite toggleSprite;
	/// <summary>
	/// The -1 starting values make the first setEmblem and setLevelText calls always write.
	/// </summary>
	int currentEmblem = -1;
	int currentLevelText = -1;
	int currentLevel = -1;
	int nextEmblem = -1;
	int nextLevel = -1;

	void Start () {
		setLevel ();
	}

	public void setLevel () {
		setLevel (dummyValues.getPlayerLevel ());
	}
	public void setLevel (int _level) {
		setEmblem (getEmblem (_level));
		setLevelText (_level);
		// currentLevel is set here or in aeLevelUP only. If refreshLevel is called again before
		// the event fires, levelUp is triggered again.
		currentLevel = _level;
	}

	void setEmblem (int _emblem) {
		if (currentEmblem != _emblem) {
			imgEmblem.sprite = spriteManager.returnSprite (spriteTypes.miscLevel, _emblem);
			currentEmblem = _emblem;
		}
	}

	void setLevelText (int _level) {
		if (currentLevelText != _level) {
			txtLevel.text = _level.ToString ();
			currentLevelText = _level;
		}
	}

	public void refreshLevel () {
		refreshLevel (dummyValues.getPlayerLevel ());
	}
	public void refreshLevel (int _level) {
		nextLevel = _level;
		nextEmblem = getEmblem (nextLevel);
		if (currentEmblem != nextEmblem) {
			toggleSprite = spriteManager.returnSprite (spriteTypes.miscLevel, nextEmblem);
			// The next emblem is only loaded as the transition texture here. The sprite itself is
			// swapped in aeTierUP.
			imgEmblem.material.SetTexture ("_TransitionTex", toggleSprite.texture);
			anim.SetTrigger ("tierUp");
		}
		if (currentLevel != nextLevel) {
			anim.SetTrigger ("levelUp");
			StartCoroutine (refreshLevelText (nextLevel));
		}
	}

	IEnumerator refreshLevelText (int _level) {
		// The delayed write is skipped if the text already shows that level.
		if (currentLevelText != _level) {
			yield return new WaitForSeconds (0.75f);
			setLevelText (_level);
		}
	}

	public void aeTierUP () {
		imgEmblem.sprite = toggleSprite;
		currentEmblem = nextEmblem;
	}

	public void aeLevelUP () {
		currentLevel = nextLevel;
		topBar.experienceBar.extLevelUP ();
	}

	int getEmblem (int _level) {
		// One tier per ten levels, capped at 5: level 9 gives 1, level 10 gives 2, and level 45 or
		// above gives 5.
		int e = _level / 10 + 1;
		return (e < 5) ? e : 5;
	}
}
