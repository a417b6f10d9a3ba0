/*
 * Shows a category headline with the given text, or hides it when the text is empty; Start applies
 * the title set in the inspector.
 */
using UnityEngine;

public class categories : MonoBehaviour
{
	[Header("References")]
	public UnityEngine.UI.Text textHeadline;
	public GameObject headline;
	public UnityEngine.UI.ToggleGroup groupItems;
	public UnityEngine.UI.GridLayoutGroup layoutGroup;

	public string title = string.Empty;

	private void Start()
	{
		changeHeadline(title);
	}

	public void changeHeadline(string _title = "")
	{
		if (headline != null)
		{
			title = _title;
			headline.SetActive(_title != string.Empty);
			textHeadline.text = _title;
		}
	}
}
