/*
 * Applies the player's catapult upgrades once at startup. For each of five parts (arms, shovel,
 * crank, frame, base) it finds the highest-index upgrade item with a positive amount, puts that
 * tier's materials on the part's renderers, and switches on the matching cataUpgrades objects. One
 * upgraded flag is shared by all five sections and cleared after each.
 */
using UnityEngine;

public class catapultUpgrades : MonoBehaviour {
	[System.Serializable]
	public class cataMaterials {
		public Material[] mat;
	}

	public Renderer[] render_arms;
	public Renderer[] render_shovel;
	public Renderer[] render_crank;
	public Renderer[] render_frame;
	public Renderer[] render_base;

	public cataMaterials[] mat_arms;
	public cataMaterials[] mat_shovel;
	public cataMaterials[] mat_crank;
	public cataMaterials[] mat_frame;
	public cataMaterials[] mat_base;

	/// <summary>
	/// Entries 0-3 belong to arms, shovel, crank and frame; the base switches on both 4 and 5.
	/// </summary>
	public GameObject[] cataUpgrades;


	bool upgraded = false;
	void Start (){
		#region arms
		// Counting down makes the first hit the highest owned tier: with three items owning 1, 0,
		// 1, i = 2 is picked. With no items the loop never runs.
		for (int i = dummyValues.getValue(categoryNames.upgradeCatapultArm, dummyValues.categoryData.numberItems) - 1; i >= 0; i--) {
			if(dummyValues.getValue(categoryNames.upgradeCatapultArm, i, dummyValues.itemData.amount) > 0){
				upgraded = true;
				for(int j = 0; j < render_arms.Length; j++){
					render_arms[j].material = mat_arms[i].mat[j];
				}
				break;
			}
		}

		// Cleared so the next part starts unflagged; a part with no owned upgrade keeps its
		// materials and its object is left untouched.
		if(upgraded){
			upgraded = false;
			cataUpgrades[0].SetActive (true);
		}
		#endregion


		#region shovel
		for (int i = dummyValues.getValue(categoryNames.upgradeCatapultShovel, dummyValues.categoryData.numberItems) - 1; i >= 0; i--) {
			if(dummyValues.getValue(categoryNames.upgradeCatapultShovel, i, dummyValues.itemData.amount) > 0){
				upgraded = true;
				for(int j = 0; j < render_shovel.Length; j++){
					render_shovel[j].material = mat_shovel[i].mat[j];
				}
				break;
			}
		}

		if(upgraded){
			upgraded = false;
			cataUpgrades[1].SetActive (true);
		}
		#endregion


		#region crank
		for (int i = dummyValues.getValue(categoryNames.upgradeCatapultCrank, dummyValues.categoryData.numberItems) - 1; i >= 0; i--) {
			if(dummyValues.getValue(categoryNames.upgradeCatapultCrank, i, dummyValues.itemData.amount) > 0){
				upgraded = true;
				for(int j = 0; j < render_crank.Length; j++){
					render_crank[j].material = mat_crank[i].mat[j];
				}
				break;
			}
		}

		if(upgraded){
			upgraded = false;
			cataUpgrades[2].SetActive (true);
		}
		#endregion


		#region frame
		for (int i = dummyValues.getValue(categoryNames.upgradeCatapultFrame, dummyValues.categoryData.numberItems) - 1; i >= 0; i--) {
			if(dummyValues.getValue(categoryNames.upgradeCatapultFrame, i, dummyValues.itemData.amount) > 0){
				upgraded = true;
				for(int j = 0; j < render_frame.Length; j++){
					render_frame[j].material = mat_frame[i].mat[j];
				}
				break;
			}
		}

		if(upgraded){
			upgraded = false;
			cataUpgrades[3].SetActive (true);
		}
		#endregion


		#region base
		for (int i = dummyValues.getValue(categoryNames.upgradeCatapultBase, dummyValues.categoryData.numberItems) - 1; i >= 0; i--) {
			if(dummyValues.getValue(categoryNames.upgradeCatapultBase, i, dummyValues.itemData.amount) > 0){
				upgraded = true;
				for(int j = 0; j < render_base.Length; j++){
					render_base[j].material = mat_base[i].mat[j];
				}
				break;
			}
		}


		if(upgraded){
			upgraded = false;
			cataUpgrades[4].SetActive (true);
			cataUpgrades[5].SetActive (true);
		}
		#endregion
	}
}
