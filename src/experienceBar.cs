using UnityEngine;
using UnityEngine.UI;

// the top bar's experience bar: how far the player is into the current level
public class experienceBar : MonoBehaviour {
	[Header("Settings")]
	public float fillSpeed = 1f;	// bar lengths a second

	[Header("References")]
	public Slider bar;

	int level = -1;					// level the bar shows
	float fill;						// fill the bar moves to
	float fillAfterLevelUP = -1;	// fill to move to once the level emblem has levelled up

	void Update () {
		if (bar.value < fill)
			bar.value = Mathf.Min(bar.value + fillSpeed * Time.deltaTime, fill);
		else
			bar.value = Mathf.Max(bar.value - fillSpeed * Time.deltaTime, fill);
	}

	public void setExperience (int _experience) {
		level = dummyValues.getLevel(_experience);
		bar.value = fill = progress(_experience);
		fillAfterLevelUP = -1;
	}

	/// <summary>
	/// Fills the bar to the new experience; on a level up it fills up and waits for extLevelUP
	/// </summary>
	public void refreshExperience (int _experience) {
		int newLevel = dummyValues.getLevel(_experience);
		if (newLevel > level) {
			fill = 1;
			fillAfterLevelUP = progress(_experience);
		} else {
			fill = progress(_experience);
		}
		level = newLevel;
	}

	/// <summary>
	/// Gets called by the level emblem's level up animation (levelImage.aeLevelUP)
	/// </summary>
	public void extLevelUP () {
		if (fillAfterLevelUP >= 0) {
			bar.value = 0;
			fill = fillAfterLevelUP;
			fillAfterLevelUP = -1;
		}
	}

	static float progress (int _experience) {
		int l = dummyValues.getLevel(_experience);
		int from = levelExperience(l);
		int to = levelExperience(l + 1);
		return (float)(_experience - from) / (to - from);
	}

	// the least experience that reaches _level (dummyValues.getLevel: 50 * L * (L - 1))
	static int levelExperience (int _level) {
		return 50 * _level * (_level - 1);
	}
}
