/*
 * Sums the catapult's upgrade effects into current and maximum values for damage, area damage,
 * crit damage, armor and health, and writes them into five UI labels. Start computes both the
 * maximum (effects of every item in a category) and the current value (effects of owned items
 * only). onOpen reruns refreshUpgrades, which recomputes only the current values and reuses the
 * maximums from Start. Both paths read the same item data and share one StringBuilder for the
 * label text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class catapultUpgradeManager : MonoBehaviour
{
	/// <summary>
	/// Each label is optional and is written only when assigned, so any of them can be left empty
	/// in the inspector.
	/// </summary>
	public Text txt_damage;
	public Text txt_areaDamage;
	public Text txt_critDamage;
	public Text txt_armor;
	public Text txt_health;
	
	/// <summary>
	/// Each stat has an actual value, the sum of effects of owned items, and a max value, the sum
	/// of effects of all items in its category. Max values are accumulated only in Start, starting
	/// from the field default of 0.
	/// </summary>
	int actualDamage;
	int maxDamage;
	int actualAreaDamage;
	int maxAreaDamage;
	int actualCritDamage;
	int maxCritDamage;
	int actualArmor;
	int maxArmor;
	/// <summary>
	/// Health alone starts from 200 rather than 0, so both health values include this base before
	/// upgrade effects are added; refreshUpgrades resets actualHealth to the same 200.
	/// </summary>
	int actualHealth = 200;	//Basic health for catapult
	int maxHealth = 200;
	/// <summary>
	/// Reused for every label; its Length is set to 0 before each one so the previous label's text
	/// does not carry over.
	/// </summary>
	private StringBuilder tmpString = new StringBuilder();
	
	// Use this for initialization
	void Start ()
	{
		// Current values are reset so the sums below start clean; the max fields are not reset
		// here and rely on their initial values.
		actualDamage = 0;
		actualAreaDamage = 0;
		actualCritDamage = 0;
		actualArmor = 0;
		actualHealth = 200;
		
		// Each arm item's effect always counts toward the maximum, and toward current damage only
		// if the player owns at least one. Example: effects 5, 10, 15 with amounts 1, 0, 2 give
		// actualDamage 20 and maxDamage 30.
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultArm, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultArm, i, dummyValues.itemData.effect);
			maxDamage += val;
			if (dummyValues.getValue(categoryNames.upgradeCatapultArm, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualDamage += val;
			}
				
		}
		
		// Same pattern for the shovel category, feeding area damage.
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultShovel, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultShovel, i, dummyValues.itemData.effect);
			maxAreaDamage += val;
			if (dummyValues.getValue(categoryNames.upgradeCatapultShovel, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualAreaDamage += val;
			}
		}
		
		// Same pattern for the crank category, feeding crit damage.
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultCrank, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultCrank, i, dummyValues.itemData.effect);
			maxCritDamage += val;
			if (dummyValues.getValue(categoryNames.upgradeCatapultCrank, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualCritDamage += val;
			}
		}
		
		// Same pattern for the frame category, feeding armor.
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultFrame, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultFrame, i, dummyValues.itemData.effect);
			maxArmor += val;
			if (dummyValues.getValue(categoryNames.upgradeCatapultFrame, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualArmor += val;
			}
		}
		
		// Base items add to health on top of the 200 base. Example: effects 50 and 50 with only
		// the first owned give 250 current and 300 max.
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultBase, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultBase, i, dummyValues.itemData.effect);
			maxHealth += val;
			if (dummyValues.getValue(categoryNames.upgradeCatapultBase, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualHealth += val;
			}
		}
		
		// Assign the text
		if (txt_damage != null)
		{
			this.tmpString.Length = 0;
			// Percent stats are shown as "+ actual / max%", for example "+ 20 / 30%".
			txt_damage.text = tmpString.Append("+ ").Append(actualDamage).Append(" / ").Append(maxDamage).Append("%").ToString();
		}
		if (txt_areaDamage != null)
		{
			this.tmpString.Length = 0;
			txt_areaDamage.text = tmpString.Append("+ ").Append(actualAreaDamage).Append(" / ").Append(maxAreaDamage).Append("%").ToString();
		}
		if (txt_critDamage != null)
		{
			this.tmpString.Length = 0;
			txt_critDamage.text = tmpString.Append("+ ").Append(actualCritDamage).Append(" / ").Append(maxCritDamage).Append("%").ToString();
		}
		if (txt_armor != null)
		{
			this.tmpString.Length = 0;
			// Armor and health are shown without the plus sign or percent, for example "250 /
			// 300".
			txt_armor.text = tmpString.Append(actualArmor).Append(" / ").Append(maxArmor).ToString();
		}
		if (txt_health != null)
		{
			this.tmpString.Length = 0;
			txt_health.text = tmpString.Append(actualHealth).Append(" / ").Append(maxHealth).ToString();
		}
	}
	
	/// <summary>
	/// Recomputes only the current values from the owned amounts and rewrites all labels; the max
	/// values written into the labels are the ones Start computed.
	/// </summary>
	void refreshUpgrades()
	{
		actualDamage = 0;
		actualAreaDamage = 0;
		actualCritDamage = 0;
		actualArmor = 0;
		actualHealth = 200;
		
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultArm, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultArm, i, dummyValues.itemData.effect);
			if (dummyValues.getValue(categoryNames.upgradeCatapultArm, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualDamage += val;
			}
				
		}
		
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultShovel, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultShovel, i, dummyValues.itemData.effect);
			if (dummyValues.getValue(categoryNames.upgradeCatapultShovel, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualAreaDamage += val;
			}
		}
		
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultCrank, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultCrank, i, dummyValues.itemData.effect);
			if (dummyValues.getValue(categoryNames.upgradeCatapultCrank, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualCritDamage += val;
			}
		}
		
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultFrame, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultFrame, i, dummyValues.itemData.effect);
			if (dummyValues.getValue(categoryNames.upgradeCatapultFrame, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualArmor += val;
			}
		}
		
		for (int i = 0; i < dummyValues.getValue(categoryNames.upgradeCatapultBase, dummyValues.categoryData.numberItems); i++)
		{
			int val = dummyValues.getValue(categoryNames.upgradeCatapultBase, i, dummyValues.itemData.effect);
			if (dummyValues.getValue(categoryNames.upgradeCatapultBase, i, dummyValues.itemData.amount) > 0) //Check whether amount of upgrades is greater than 0
			{
				actualHealth += val;
			}
		}
		
		// Assign the text
		if (txt_damage != null)
		{
			this.tmpString.Length = 0;
			txt_damage.text = tmpString.Append("+ ").Append(actualDamage).Append(" / ").Append(maxDamage).Append("%").ToString();
		}
		if (txt_areaDamage != null)
		{
			this.tmpString.Length = 0;
			txt_areaDamage.text = tmpString.Append("+ ").Append(actualAreaDamage).Append(" / ").Append(maxAreaDamage).Append("%").ToString();
		}
		if (txt_critDamage != null)
		{
			this.tmpString.Length = 0;
			txt_critDamage.text = tmpString.Append("+ ").Append(actualCritDamage).Append(" / ").Append(maxCritDamage).Append("%").ToString();
		}
		if (txt_armor != null)
		{
			this.tmpString.Length = 0;
			txt_armor.text = tmpString.Append(actualArmor).Append(" / ").Append(maxArmor).ToString();
		}
		if (txt_health != null)
		{
			this.tmpString.Length = 0;
			txt_health.text = tmpString.Append(actualHealth).Append(" / ").Append(maxHealth).ToString();
		}
	}
	
	/// <summary>
	/// Called when the panel opens, so upgrades bought since Start show up in the labels.
	/// </summary>
	public void onOpen()
	{
		refreshUpgrades();
	}
}
