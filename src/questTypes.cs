// quest kinds (reward rarity = type + 1, weekly and monthly rewards come in a chest)
public enum questTypes
{
	daily,
	weekly,
	monthly
}
