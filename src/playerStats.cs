using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// the top bar: level and experience, rank and the currencies
public class playerStats : MonoBehaviour {
	public enum stats {
		experience,
		rank,
		softCurrency
	}

	[Header("Settings")]
	public float motionTime = 0.5f;	// seconds the bar takes to move in or out
	public float countTime = 1f;	// seconds a refreshed currency counts towards its new value

	[Header("References")]
	public Animator anim;
	public levelImage level;
	public experienceBar experienceBar;
	public Text txtRank;
	public Text txtSoftCurrency;
	public Text txtHardCurrency;

	[NonSerialized]
	public bool isOpen;
	[NonSerialized]
	public int inMotion;	// moves in or out that are not done yet

	int lastMove;
	float soft, hard;			// shown currencies
	int targetSoft, targetHard;	// currencies to count to

	void Update () {
		float t = Mathf.Clamp01(Time.deltaTime * 5f / countTime);
		soft = Mathf.Lerp(soft, targetSoft, t);
		hard = Mathf.Lerp(hard, targetHard, t);
		if (Mathf.Abs(targetSoft - soft) < 0.5f)
			soft = targetSoft;
		if (Mathf.Abs(targetHard - hard) < 0.5f)
			hard = targetHard;
		showCurrencies();
	}

	#region show and hide
	public void showTopbar (bool _show) {
		StartCoroutine(move(_show, 0f));
	}

	public void hideTopbar (float _delay) {
		StartCoroutine(move(false, _delay));
	}

	IEnumerator move (bool _open, float _delay) {
		int thisMove = ++lastMove;
		inMotion++;
		yield return new WaitForSeconds(_delay);
		// a later move wins over a delayed one
		if (thisMove == lastMove) {
			isOpen = _open;
			anim.SetBool("IsOpen", _open);
		}
		yield return new WaitForSeconds(motionTime);
		inMotion--;
	}
	#endregion

	#region stats
	/// <summary>
	/// Shows the player's values at once
	/// </summary>
	public void setPlayerStats () {
		setPlayerStats(dummyValues.playerStats.currentXP, dummyValues.playerStats.rank, dummyValues.getPlayerCredit(currencies.soft), dummyValues.getPlayerCredit(currencies.hard));
	}
	public void setPlayerStats (int _experience, int _rank, int _softCurrency, int _hardCurrency) {
		level.setLevel(dummyValues.getLevel(_experience));
		experienceBar.setExperience(_experience);
		txtRank.text = dummyValues.getStringValue(_rank);
		soft = targetSoft = _softCurrency;
		hard = targetHard = _hardCurrency;
		showCurrencies();
	}

	/// <summary>
	/// Moves the shown values to the player's values
	/// </summary>
	public void refreshPlayerStats () {
		refreshPlayerStats(stats.experience);
		refreshPlayerStats(stats.rank);
		refreshPlayerStats(stats.softCurrency);
		targetHard = dummyValues.getPlayerCredit(currencies.hard);
	}
	public void refreshPlayerStats (stats _stat) {
		if (_stat == stats.experience) {
			level.refreshLevel(dummyValues.getLevel(dummyValues.playerStats.currentXP));
			experienceBar.refreshExperience(dummyValues.playerStats.currentXP);
		} else if (_stat == stats.rank) {
			txtRank.text = dummyValues.getStringValue(dummyValues.playerStats.rank);
		} else if (_stat == stats.softCurrency) {
			targetSoft = dummyValues.getPlayerCredit(currencies.soft);
		}
	}

	void showCurrencies () {
		txtSoftCurrency.text = dummyValues.getStringValue(Mathf.RoundToInt(soft));
		txtHardCurrency.text = dummyValues.getStringValue(Mathf.RoundToInt(hard));
	}
	#endregion
}
