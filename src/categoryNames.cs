// item categories: 0..7 are the parts of the avatar (4..7 the wearable ones), the order is the one of items.txt
public enum categoryNames
{
	none = -1,
	avatarBackground,
	pictureSkins,
	avatarHead,
	avatarFace,
	avatarHat,
	avatarGlasses,
	avatarBeard,
	avatarClothes,
	currencySoft,
	currencyHard,
	itemAmmo,
	itemFertilizer,
	itemFuel,
	itemSeeds,
	upgradeAmmofarmPot,
	upgradeAmmofarmRow,
	upgradeAmmofarmVessel,
	upgradeCatapultArm,
	upgradeCatapultBase,
	upgradeCatapultCrank,
	upgradeCatapultFrame,
	upgradeCatapultShovel
}
