/*
 * Keeps one static key-to-text table read from a .lang file in StreamingAssets and serves lookups
 * from it. The table loads on first access, using the language saved in PlayerPrefs or else the
 * system language, which is then saved. Components placed on an object set its text from textKey
 * in Awake and then remove themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class localization : MonoBehaviour
{
	private static bool loaded = false;

	public string textKey = string.Empty;

	private static Dictionary<string, string> langFile = new Dictionary<string, string>();

	private static Dictionary<string, string> lang
	{
		get
		{
			if (!loaded)
			{
				string language = PlayerPrefs.GetString("language", string.Empty);
				if (language == string.Empty)
				{
					PlayerPrefs.SetString("language", Application.systemLanguage.ToString());
					language = Application.systemLanguage.ToString();
				}
				loadLanguage(language);
			}
			return langFile;
		}
	}

	private void Awake()
	{
		if (textKey != string.Empty)
		{
			// A TextMesh takes precedence; UI Text is checked only when there is no TextMesh.
			TextMesh mesh = GetComponent<TextMesh>();
			if (mesh != null)
			{
				if (lang.ContainsKey(textKey))
				{
					mesh.text = lang[textKey];
				}
			}
			else
			{
				Text text = GetComponent<Text>();
				if (text != null && lang.ContainsKey(textKey))
				{
					text.text = lang[textKey];
				}
			}
		}
		// remove localization component after it was set once
		Destroy(this);
	}

	public static void loadLanguage(string _langCode)
	{
		string path = Application.streamingAssetsPath + "/lang/" + _langCode + ".lang";
		WWW file = new WWW(path);
		while (!file.isDone) { }
		// if no lang is found use default
		if (file.size == 0)
		{
			// When the requested file yields no bytes, default.lang is read instead.
			path = Application.streamingAssetsPath + "/lang/default.lang";
			file = new WWW(path);
			while (!file.isDone) { }
		}

		langFile.Clear();
		string[] lines = file.text.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < lines.Length; ++i)
		{
			// Skips lines of one character and lines starting with #; other lines are key;value,
			// and any fields after the second are ignored.
			if (lines[i].Length > 1 && lines[i][0] != '#')
			{
				// A doubled backslash before a semicolon escapes it: it is swapped for a
				// placeholder before splitting and turned back into a semicolon afterwards, and a
				// literal \n in the value becomes a newline.
				string[] data = lines[i].Replace("\\\\;", "--trolololsemikolon--").Split(';');
				if (data.Length >= 2)
				{
					// A line that repeats an earlier plain key is dropped, so the first one wins.
					if (!langFile.ContainsKey(data[0].Trim()))
					{
						langFile.Add(data[0].Replace("--trolololsemikolon--", ";").Trim(), data[1].Replace("--trolololsemikolon--", ";").Trim().Replace("\\n", System.Environment.NewLine));
					}
				}
			}
		}

		loaded = true;
	}

	public static string getLocalizedString(string _key, string _default)
	{
		if (lang.ContainsKey(_key))
		{
			return lang[_key];
		}
		return _default;
	}

	public static bool containsKey(string _key)
	{
		return lang.ContainsKey(_key);
	}
}
