/*
 * Asset holding the playable cities and countries, with static helpers that load it from Resources
 * on first use and query it. Cities link to countries by the country name string, which
 * getAllCountries also uses as a localization key. updateCountryMap writes colors derived from
 * each country's highlight color into row 0 of a texture in Resources for the given countries and
 * clears the rest, while clearCountryMap clears the whole row.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "mapData", menuName = "Map Data", order = 4)]
public class mapData : ScriptableObject
{
	/// <summary>
	/// An entry for a country listing, where key is the country name and name is its localized
	/// text.
	/// </summary>
	public struct defeatedCountries
	{
		public string key;
		public string name;
		public bool defeated;

		public defeatedCountries(string _key, string _name, bool _defeated)
		{
			key = _key;
			name = _name;
			defeated = _defeated;
		}
	}

	[System.Serializable]
	public struct city
	{
		public string name;
		public string country;
		public Vector2 gps;

		public city(string _name, string _country, Vector2 _gps)
		{
			name = _name;
			country = _country;
			gps = _gps;
		}
	}

	[System.Serializable]
	public class country
	{
		public string name;
		public Color highlightColor;
		public int flag;

		public country(string _name, Color _highlightColor, int _flag)
		{
			name = _name;
			highlightColor = _highlightColor;
			flag = _flag;
		}
	}

	public city[] cities;
	public country[] countries;

	private static string resourcesPath = "mapData";
	public static mapData instance;

	public static city getRandomCity()
	{
		if (instance == null)
		{
			instance = Resources.Load(resourcesPath) as mapData;
		}

		// first pick a random country then a random city of that country
		// to make sure city count does not influence probability of getting a city
		string country = instance.countries[Random.Range(0, instance.countries.Length)].name;
		// Precondition: the chosen country has at least one city; otherwise list is empty and the
		// index access throws.
		List<city> list = new List<city>();
		for (int i = 0; i < instance.cities.Length; ++i)
		{
			if (instance.cities[i].country == country)
			{
				list.Add(instance.cities[i]);
			}
		}
		return list[Random.Range(0, list.Count)];
	}

	public static city getClosestCity(Vector2 _gps)
	{
		if (instance == null)
		{
			instance = Resources.Load(resourcesPath) as mapData;
		}
		// A linear scan that keeps the nearest city; with no cities, it returns a default city
		// with null strings and zero gps.
		float shortest = float.MaxValue;
		city result = new city();
		for (int i = 0; i < instance.cities.Length; ++i)
		{
			float d = GPSObject.distance(_gps, instance.cities[i].gps);
			if (d < shortest)
			{
				shortest = d;
				result = instance.cities[i];
				// Stops at the first improvement below 100 as measured by GPSObject.distance;
				// cities later in the array are then not checked.
				if (shortest < 100)
				{
					// shortcut for not doing all the math if it added pretty much nothing
					return result;
				}
			}
		}
		return result;
	}

	public static int getCountryCount()
	{
		if (instance == null)
		{
			instance = Resources.Load(resourcesPath) as mapData;
		}
		return instance.countries.Length;
	}

	public static country getCountry(string _name)
	{
		if (instance == null)
		{
			instance = Resources.Load(resourcesPath) as mapData;
		}

		for (int i = 0; i < instance.countries.Length; ++i)
		{
			if (instance.countries[i].name == _name)
			{
				return instance.countries[i];
			}
		}
		return null;
	}

	public static List<defeatedCountries> getAllCountries(List<string> _defeated)
	{
		if (instance == null)
		{
			instance = Resources.Load(resourcesPath) as mapData;
		}
		List<defeatedCountries> list = new List<defeatedCountries>();
		for (int i = 0; i < instance.countries.Length; ++i)
		{
			list.Add(new defeatedCountries(instance.countries[i].name, localization.getLocalizedString(instance.countries[i].name, instance.countries[i].name), _defeated.Contains(instance.countries[i].name)));
		}
		// Puts defeated countries first and orders each group by localized name, for example
		// defeated B and D, then A and C.
		list.Sort((a, b) =>
		{
			if (a.defeated && !b.defeated)
			{
				return -1;
			}
			if (!a.defeated && b.defeated)
			{
				return 1;
			}
			return a.name.CompareTo(b.name);
		});
		return list;
	}

	public static Vector2 getCountryGPS(string _country)
	{
		if (instance == null)
		{
			instance = Resources.Load(resourcesPath) as mapData;
		}

		// take the first city of that country
		for (int i = 0; i < instance.cities.Length; ++i)
		{
			if (instance.cities[i].country == _country)
			{
				return instance.cities[i].gps;
			}
		}
		// Returned when no city belongs to that country.
		return Vector2.zero;
	}

	public static void updateCountryMap(List<string> _countries)
	{
		if (instance == null)
		{
			instance = Resources.Load(resourcesPath) as mapData;
		}
		Texture2D texture = Resources.Load("renderTextures/renderTexture") as Texture2D;
		for (int i = 0; i < instance.countries.Length; ++i)
		{
			// Countries whose highlight color is pure white or (1, 0, 1) are left untouched.
			if (instance.countries[i].highlightColor.r != 1 || instance.countries[i].highlightColor.g != 1 || instance.countries[i].highlightColor.b != 1)
			{
				if (instance.countries[i].highlightColor.r != 1 || instance.countries[i].highlightColor.g != 0 || instance.countries[i].highlightColor.b != 1)
				{
					// The column is the sum of the 0 to 255 channel values. For example, (0.2,
					// 0.4, 0) gives 51 + 102 + 0 = 153, so pixels 153 to 156 of row 0 are written.
					// Colors with the same sum share columns.
					int x = Mathf.RoundToInt(instance.countries[i].highlightColor.r * 255) + Mathf.RoundToInt(instance.countries[i].highlightColor.g * 255) + Mathf.RoundToInt(instance.countries[i].highlightColor.b * 255);
					// Listed countries get their highlight color, and all others get transparent
					// white.
					if (_countries.Contains(instance.countries[i].name))
					{
						texture.SetPixel(x, 0, instance.countries[i].highlightColor);
						texture.SetPixel(x + 1, 0, instance.countries[i].highlightColor);
						texture.SetPixel(x + 2, 0, instance.countries[i].highlightColor);
						texture.SetPixel(x + 3, 0, instance.countries[i].highlightColor);
					}
					else
					{
						texture.SetPixel(x, 0, new Color(1, 1, 1, 0));
						texture.SetPixel(x + 1, 0, new Color(1, 1, 1, 0));
						texture.SetPixel(x + 2, 0, new Color(1, 1, 1, 0));
						texture.SetPixel(x + 3, 0, new Color(1, 1, 1, 0));
					}
				}
			}
		}
		// Apply uploads the pixel edits; without it the texture keeps showing the old pixels.
		texture.Apply();
	}

	public static void clearCountryMap()
	{
		Texture2D texture = Resources.Load("renderTextures/renderTexture") as Texture2D;
		// Resets every column of row 0 to transparent white.
		for (int x = 0; x < texture.width; ++x)
		{
			texture.SetPixel(x, 0, new Color(1, 1, 1, 0));
		}
		texture.Apply();
	}
}
