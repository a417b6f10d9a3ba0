using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public static class dummyValues
{
	public class friendStats
	{
		public int id;
		public string name = string.Empty;
		/// <summary>
		/// One item id for each avatar category 0..7, indexed by the categoryNames value.
		/// </summary>
		public int[] itemIDsAvatar = new int[8];
		public int defeatedCountries;
		public int rank;
		public int level = 1;
	}

	public class userStats : friendStats
	{
		public string email = string.Empty;
		public bool beginner = true;
		public int currentXP;
		public bool showNews;
		// per tutorialOrder: 0 open, 1 running, 2 done (endTutorial: -1 not wanted)
		public int[] tutorials = new int[] { 0,0,0,-1,0,0,0,0,0,0,0 };
	}

	/// <summary>
	/// Indexes item.values; amount is never read from items.txt and only comes from setInventory or
	/// setValue.
	/// </summary>
	public enum itemData
	{
		amount,
		price,
		effect,
		unlockLevel,
		spriteValue,
		conectedID
	}

	public enum categoryData
	{
		numberItems,
		spriteType,
		connectedCategory
	}

	public enum tutorialOrder
	{
		tutorialLogin,
		tutorialHub,
		tutorialDuel,
		endTutorial,
		tutorialShop,
		tutorialUpgrade,
		tutorialQuests,
		tutorialStatistics,
		tutorialAvatar,
		tutorialOptions
	}

	/// <summary>
	/// values is indexed by itemData, so the enum order fixes where each column is stored.
	/// </summary>
	class item
	{
		public int[] values = new int[6];
		public currencies currency;
	}

	class category
	{
		public int[] values = new int[3];
		/// <summary>
		/// The position in this list is the item id used by every lookup.
		/// </summary>
		public List<item> items = new List<item>();
	}

	public static bool isBetaBuild = false;
	public static userStats playerStats = new userStats();
	public static friendStats enemyStats = new friendStats();

	static Dictionary<categoryNames, category> m_table;
	/// <summary>
	/// The last inventory JSON, kept so init can reapply the amounts after rebuilding the table.
	/// </summary>
	static JSONObject inventory;

	/// <summary>
	/// Builds the table lazily, so the first call of any lookup reads items.txt.
	/// </summary>
	static Dictionary<categoryNames, category> table
	{
		get
		{
			if (m_table == null)
			{
				init();
			}
			return m_table;
		}
	}

	// loads the item table from StreamingAssets/items.txt and puts the player's amounts in
	public static void init()
	{
		m_table = new Dictionary<categoryNames, category>();
		string[] lines = File.ReadAllLines(Application.streamingAssetsPath + "/items.txt");
		for (int i = 0; i < lines.Length; i++)
		{
			string[] d = lines[i].Split(';');
			if (d[0] == "C")
			{
				category c = new category();
				c.values[(int)categoryData.numberItems] = int.Parse(d[2]);
				c.values[(int)categoryData.spriteType] = (int)System.Enum.Parse(typeof(spriteTypes), d[3]);
				c.values[(int)categoryData.connectedCategory] = (int)System.Enum.Parse(typeof(categoryNames), d[4]);
				m_table[(categoryNames)System.Enum.Parse(typeof(categoryNames), d[1])] = c;
			}
			else if (d[0] == "I")
			{
				item it = new item();
				it.values[(int)itemData.price] = int.Parse(d[3]);
				it.currency = (currencies)System.Enum.Parse(typeof(currencies), d[4]);
				it.values[(int)itemData.effect] = int.Parse(d[5]);
				it.values[(int)itemData.unlockLevel] = int.Parse(d[6]);
				it.values[(int)itemData.spriteValue] = int.Parse(d[7]);
				it.values[(int)itemData.conectedID] = int.Parse(d[8]);
				m_table[(categoryNames)System.Enum.Parse(typeof(categoryNames), d[1])].items.Add(it);
			}
		}
		// The new table starts with every amount at 0, so the stored amounts are put back here.
		if (inventory != null)
		{
			setInventory(inventory);
		}
	}

	static item getItem(categoryNames _category, int _item)
	{
		category c;
		// An unknown category or an id outside the list gives null, which getValue and getCurrency
		// turn into 0 and soft.
		if (table.TryGetValue(_category, out c) && _item >= 0 && _item < c.items.Count)
		{
			return c.items[_item];
		}
		return null;
	}

	// values of items that are not in the table are 0
	public static int getValue(categoryNames _category, categoryData _data)
	{
		category c;
		return table.TryGetValue(_category, out c) ? c.values[(int)_data] : 0;
	}

	public static int getValue(categoryNames _category, int _item, itemData _data)
	{
		item it = getItem(_category, _item);
		return it != null ? it.values[(int)_data] : 0;
	}

	public static void setValue(categoryNames _category, int _item, itemData _data, int _delta)
	{
		// Changes only the in-memory table; the amount is not saved anywhere here.
		getItem(_category, _item).values[(int)_data] += _delta;
	}

	// the inventory JSON: category name -> item id -> amount, missing means 0
	public static void setInventory(JSONObject _inventory)
	{
		inventory = _inventory;
		foreach (KeyValuePair<categoryNames, category> c in table)
		{
			// A category missing from the JSON sets all its amounts to 0; for example
			// {"itemAmmo":{"2":5}} gives ammo item 2 an amount of 5 and every other ammo item 0.
			JSONObject cat = _inventory.ContainsKey(c.Key.ToString()) ? _inventory.GetObject(c.Key.ToString()) : null;
			for (int i = 0; i < c.Value.items.Count; i++)
			{
				c.Value.items[i].values[(int)itemData.amount] = cat != null && cat.ContainsKey(i.ToString()) ? (int)cat.GetNumber(i.ToString()) : 0;
			}
		}
	}

	// takes the keys of a user JSON that are there
	public static void updateUserStats(JSONObject _user)
	{
		if (_user.ContainsKey("id")) playerStats.id = (int)_user.GetNumber("id");
		if (_user.ContainsKey("name")) playerStats.name = _user.GetString("name");
		if (_user.ContainsKey("email")) playerStats.email = _user.GetString("email");
		if (_user.ContainsKey("xp")) playerStats.currentXP = (int)_user.GetNumber("xp");
		if (_user.ContainsKey("elo")) playerStats.rank = (int)_user.GetNumber("elo");
		if (_user.ContainsKey("defeatedCountries")) playerStats.defeatedCountries = (int)_user.GetNumber("defeatedCountries");
		if (_user.ContainsKey("beginner")) playerStats.beginner = _user.GetBoolean("beginner");
		// the avatar the player saved on this device wins over the server's
		if (_user.ContainsKey("avatar")) playerStats.itemIDsAvatar = stringToAvatar(PlayerPrefs.GetString(returnPrefsKey("avatar"), _user.GetString("avatar")));
		if (_user.ContainsKey("inventory")) setInventory(_user.GetObject("inventory"));
		// The level is recomputed from currentXP on every call, even when the JSON had no xp.
		playerStats.level = getLevel(playerStats.currentXP);
	}

	// keeps the player's avatar on this device
	public static void setUserStats()
	{
		// Stored as comma-joined ids that stringToAvatar reads back; the key carries the player
		// id, so each account on the device keeps its own avatar.
		PlayerPrefs.SetString(returnPrefsKey("avatar"), string.Join(",", playerStats.itemIDsAvatar));
	}

	public static void setTutorialCallback(long _code, JSONObject _message)
	{
		// On success each number in the tutorial array is an index into playerStats.tutorials that
		// is marked done; a success without the key changes nothing.
		if (_code == 200 && _message != null && _message.ContainsKey("tutorial"))
		{
			JSONArray done = _message.GetArray("tutorial");
			for (int i = 0; i < done.Length; i++)
			{
				playerStats.tutorials[(int)done[i]] = 2;
			}
		}
		else if (_code != 200)
		{
			Debug.Log("tutorial: " + APIWrapper.getError(_message, _code));
		}
	}

	public static currencies getCurrency(categoryNames _category, int _item)
	{
		item it = getItem(_category, _item);
		return it != null ? it.currency : currencies.soft;
	}

	// the money is item 0 of the currency categories
	public static int getPlayerCredit(currencies _currency)
	{
		return getValue(_currency == currencies.hard ? categoryNames.currencyHard : categoryNames.currencySoft, 0, itemData.amount);
	}

	// level L is reached with 50 * L * (L - 1) xp: 0, 100, 300, 600, 1000, ...
	public static int getLevel(int _xp)
	{
		int level = 1;
		// Comparing against the threshold of level + 1: for 250 xp, 250 >= 100 gives level 2, then
		// 250 < 300 stops. Negative xp stays at level 1.
		while (_xp >= 50 * level * (level + 1))
		{
			level++;
		}
		return level;
	}

	public static int getPlayerLevel()
	{
		return getLevel(playerStats.currentXP);
	}

	public static spriteTypes getSpriteType(categoryNames _category, int _item)
	{
		// The sprite type belongs to the category, so _item is not used.
		return (spriteTypes)getValue(_category, categoryData.spriteType);
	}

	public static string getStringValue(int _value)
	{
		// Thousands separators without decimals, for example 12345 becomes "12,345" in any locale.
		return _value.ToString("N0", CultureInfo.InvariantCulture);
	}

	public static string getLocaKey(categoryNames _category)
	{
		return "cat_" + _category;
	}

	public static string getLocaKey(categoryNames _category, int _item)
	{
		// For example avatarHat and 3 give "info_avatarHat_title_3".
		return "info_" + _category + "_title_" + _item;
	}

	// avatar parts, picture skins and upgrades (but pots) are owned once, the other items are counted
	static bool isOwnedOnce(categoryNames _category)
	{
		// Depends on the enum order: any category added after upgradeAmmofarmPot counts as owned
		// once.
		return (_category >= categoryNames.avatarBackground && _category <= categoryNames.avatarClothes) || _category > categoryNames.upgradeAmmofarmPot;
	}

	// true while the item can still be bought (counted items always), free items are owned from the start
	public static bool notInInventar(categoryNames _category, int _item)
	{
		// An owned-once item is already owned when its amount is at least 1 or its price is 0.
		return !isOwnedOnce(_category) || (getValue(_category, _item, itemData.amount) < 1 && getValue(_category, _item, itemData.price) > 0);
	}

	// 0 allowed, 1 not enough money, 2 level too low, 3 already owned
	public static int getBuyPermission(categoryNames _category, int _item)
	{
		// The checks run in this order, so an owned item that is also too expensive reports 3, not
		// 1.
		if (_category == categoryNames.currencyHard)
		{
			return 0; // paid in the store
		}
		if (!notInInventar(_category, _item))
		{
			return 3;
		}
		if (getValue(_category, _item, itemData.unlockLevel) > getPlayerLevel())
		{
			return 2;
		}
		if (getPlayerCredit(getCurrency(_category, _item)) < getValue(_category, _item, itemData.price))
		{
			return 1;
		}
		return 0;
	}

	// 0 usable, 1 none left
	public static int getUsePermission(categoryNames _category, int _item)
	{
		// Free items are always usable, whatever their amount.
		return getValue(_category, _item, itemData.amount) > 0 || getValue(_category, _item, itemData.price) == 0 ? 0 : 1;
	}

	// the player has seen that the item is unlocked
	public static bool isUnlocked(categoryNames _category, int _item)
	{
		// For example avatarHat item 3 of player 42 uses the key "unlocked_avatarHat_3_42".
		return PlayerPrefs.GetInt(returnPrefsKey("unlocked_" + _category + "_" + _item), 0) == 1;
	}

	public static void setUnlocked(categoryNames _category, int _item)
	{
		PlayerPrefs.SetInt(returnPrefsKey("unlocked_" + _category + "_" + _item), 1);
	}

	public static string returnPrefsKey(string _key)
	{
		// Before updateUserStats sets the id, every key ends in "_0".
		return _key + "_" + playerStats.id;
	}

	public static int getAvatarItemID(categoryNames _category)
	{
		// _category must be one of the eight avatar categories to index the array.
		return playerStats.itemIDsAvatar[(int)_category];
	}

	// 0 worn, 1 not owned
	public static int saveAvatar(categoryNames _category, int _item)
	{
		if (notInInventar(_category, _item))
		{
			return 1;
		}
		// Changes only the in-memory avatar; setUserStats writes it to the device.
		playerStats.itemIDsAvatar[(int)_category] = _item;
		return 0;
	}

	// "1,0,2,..." -> item ids of categoryNames 0..7
	public static int[] stringToAvatar(string _avatar)
	{
		int[] ids = new int[8];
		string[] parts = _avatar.Split(',');
		for (int i = 0; i < parts.Length && i < ids.Length; i++)
		{
			// Missing or unreadable parts stay 0 and parts after the eighth are ignored, so "1,x"
			// gives 1 followed by seven zeros.
			int.TryParse(parts[i], out ids[i]);
		}
		return ids;
	}

	// 0 none, 1 bronze, 2 silver, 3 gold, 4 platin
	public static int returnCountryMedal()
	{
		return returnCountryMedal(playerStats.defeatedCountries);
	}

	public static int returnCountryMedal(int _defeatedCountries)
	{
		int[] needed = { 1, 5, 15, 30 };
		int medal = 0;
		// For example 12 countries pass 1 and 5 and stop at 15, giving 2, silver.
		while (medal < needed.Length && _defeatedCountries >= needed[medal])
		{
			medal++;
		}
		return medal;
	}
}
