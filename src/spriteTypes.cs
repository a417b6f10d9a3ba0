// the sprite sets of spriteManager
public enum spriteTypes
{
	/// <summary>
	/// Cast to int, each value indexes spriteManager's counts; none has zero sprites.
	/// </summary>
	none,
	iconAvatar,
	iconCurrency,
	iconItemAmmo,
	iconItemFarm,
	iconItemTools,
	iconUpgrades,
	miscAchievementsMedals,
	miscButtons,
	miscCurrency,
	miscIcons,
	miscLevel,
	miscRewardBags,
	miscRewardIcons,
	miscScrollSymbols,
	miscSymbols
}
