using UnityEngine;

public static class spriteManager
{
	// sprites per spriteTypes (the art is missing: blank placeholders)
	static readonly int[] counts = {
		0,	// none
		32,	// iconAvatar
		10,	// iconCurrency
		6,	// iconItemAmmo
		12,	// iconItemFarm
		4,	// iconItemTools
		30,	// iconUpgrades
		6,	// miscAchievementsMedals
		15,	// miscButtons
		2,	// miscCurrency
		4,	// miscIcons
		6,	// miscLevel
		4,	// miscRewardBags
		5,	// miscRewardIcons
		10,	// miscScrollSymbols
		8	// miscSymbols
	};

	static Sprite[][] m_sprites;

	static Sprite[][] sprites
	{
		get
		{
			if (m_sprites == null)
			{
				m_sprites = new Sprite[counts.Length][];
				for (int t = 0; t < counts.Length; t++)
				{
					m_sprites[t] = new Sprite[counts[t]];
					for (int i = 0; i < counts[t]; i++)
					{
						m_sprites[t][i] = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
						m_sprites[t][i].name = (spriteTypes)t + "_" + i;
					}
				}
			}
			return m_sprites;
		}
	}

	public static Sprite returnSprite(spriteTypes _type, int _index)
	{
		return sprites[(int)_type][_index];
	}

	public static int getCount(spriteTypes _type)
	{
		return counts[(int)_type];
	}
}
