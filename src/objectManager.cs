using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// a pool of prefab instances for the shop, the item panels and the reward screen
public class objectManager : MonoBehaviour {
	public enum objectNames {
		items,
		upgrades,
		itemCategories,
		upgradesCategories,
		amount,
		amountCategories,
		rewardItems
	}

	[Header ("Prefabs (one per objectNames, in its order)")]
	public GameObject[] prefabs;

	class pool {
		public List<GameObject> used = new List<GameObject> ();
		public Queue<GameObject> free = new Queue<GameObject> ();
	}
	Dictionary<objectNames, pool> pools = new Dictionary<objectNames, pool> ();

	pool getPool (objectNames _name) {
		if (!pools.ContainsKey (_name)) {
			pools [_name] = new pool ();
		}
		return pools [_name];
	}

	// takes a free instance (or a new one), puts it under _parent and activates it
	public GameObject returnObject (objectNames _name, Transform _parent) {
		pool p = getPool (_name);
		GameObject prefab = prefabs [(int)_name];
		GameObject obj;
		if (p.free.Count > 0) {
			obj = p.free.Dequeue ();
			obj.transform.parent = _parent;
		} else {
			obj = Instantiate (prefab, _parent);
		}
		obj.transform.localScale = prefab.transform.localScale;
		obj.name = prefab.name + p.used.Count;
		obj.SetActive (true);
		p.used.Add (obj);
		return obj;
	}

	public GameObject getObject (objectNames _name, int _index) {
		return getPool (_name).used [_index];
	}

	public int getNumberObjects (objectNames _name) {
		return getPool (_name).used.Count;
	}

	// gives all instances in use back: toggles leave their group switched off, the objects are deactivated
	public void resetObjects (objectNames _name) {
		pool p = getPool (_name);
		foreach (GameObject obj in p.used) {
			Toggle toggle = obj.GetComponent<Toggle> ();
			if (toggle != null) {
				toggle.group = null;
				toggle.isOn = false;
			}
			obj.SetActive (false);
			p.free.Enqueue (obj);
		}
		p.used.Clear ();
	}
}
