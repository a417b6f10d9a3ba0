using UnityEngine;
using System.Collections;
using System;

public class gardenPot : MonoBehaviour {
	[Header("References")]
	public Animator lockAnimator;
	public GameObject highlight;
	public Renderer[] renderers;

	[Header("Settings")]
	public float transparentAlpha = 0.35f;
	public float fadeSpeed = 2f;
	public float infoDelay = 0.6f; // holding the pot this long opens the pot info

	[NonSerialized] public int row;
	[NonSerialized] public int pot;
	[NonSerialized] public bool transparent = true; // locked until the garden answer opens it
	[NonSerialized] public bool gettingHarvested;
	[NonSerialized] public int fertilizeType = -1;
	[NonSerialized] public float fertilizeTime;
	[NonSerialized] public GameObject fertilizerEffect;
	[NonSerialized] public GameObject sign; // seed bag on a stick while the plant grows

	gardenDummy gardenParent;
	int effectType = -1;
	float alpha = 1f;
	bool highlighted = true;
	bool pressed;
	float pressTime;

	public void init(int _row, int _pot, gardenDummy _gardenParent)
	{
		row = _row;
		pot = _pot;
		gardenParent = _gardenParent;
	}

	void Update () {
		// fertilizer runs out
		if (fertilizeType > -1)
		{
			fertilizeTime -= Time.deltaTime;
			if (fertilizeTime <= 0f)
			{
				fertilizeTime = 0f;
				fertilizeType = -1;
			}
		}

		// fertilizer effect follows the fertilizer type
		if (fertilizerEffect != null && effectType != fertilizeType)
			Destroy (fertilizerEffect);
		if ((fertilizerEffect == null || effectType != fertilizeType) && fertilizeType > -1 && fertilizeType < gardenParent.dungEffects.Length)
		{
			effectType = fertilizeType;
			fertilizerEffect = Instantiate (gardenParent.dungEffects [fertilizeType], transform.position, gardenParent.dungEffects [fertilizeType].transform.rotation, transform);
		}

		// fade to the transparency
		float target = transparent ? transparentAlpha : 1f;
		if (alpha != target)
			setAlpha (alpha < target ? Mathf.Min (alpha + Time.deltaTime * fadeSpeed, target) : Mathf.Max (alpha - Time.deltaTime * fadeSpeed, target));

		// holding the pot opens the pot info
		if (pressed)
		{
			pressTime += Time.deltaTime;
			if (pressTime >= infoDelay)
			{
				pressed = false;
				gardenParent.showPotInfo (row, pot);
			}
		}
	}

	public void OnMouseDown () {
		pressed = true;
		pressTime = 0f;
	}

	void OnMouseUp () {
		// a short tap uses the selected tool on the pot
		if (pressed)
			gardenParent.clickPot (row, pot);
		pressed = false;
	}

	// locked pots are shown transparent
	public void setTransparent(bool _transparent, bool _instant)
	{
		transparent = _transparent;
		if (_instant)
			setAlpha (transparent ? transparentAlpha : 1f);
	}

	void setAlpha(float _alpha)
	{
		alpha = _alpha;
		for (int i = 0; i < renderers.Length; i++)
		{
			Color col = renderers [i].material.color;
			col.a = alpha;
			renderers [i].material.color = col;
		}
	}

	public void setHighlight(bool _on)
	{
		if (highlighted != _on)
		{
			highlighted = _on;
			highlight.SetActive (_on);
		}
	}

	// bought: the soil bag fills the pot, the lock opens
	public void unlock(GameObject _erdsackPrefab)
	{
		Instantiate (_erdsackPrefab, transform.position, _erdsackPrefab.transform.rotation);
		setTransparent (false, false);
		lockAnimator.SetTrigger ("unlock");
		StartCoroutine (hideLock ());
	}

	IEnumerator hideLock()
	{
		yield return new WaitForSeconds (1f);
		lockAnimator.gameObject.SetActive (false);
	}
}
