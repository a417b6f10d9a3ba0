// rewards of a match (miscRewardIcons sprite = type + 1)
public enum rewardTypes
{
	experience,
	rank,
	currency
}
