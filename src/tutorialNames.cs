// tutorials, cast to int they index playerStats.tutorials like dummyValues.tutorialOrder
public enum tutorialNames
{
	login = 0,
	hub = 1,
	duel = 2,
	shop = 4,
	upgrades = 5,
	quests = 6,
	statistics = 7,
	avatar = 8,
	options = 9
}
