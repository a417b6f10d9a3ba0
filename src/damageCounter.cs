using UnityEngine;
using UnityEngine.UI;

public class damageCounter : MonoBehaviour {
	public Text text;
	public float timeout = 1.0f;
	
	void Start () {
		//destroy gameobject when out of time
		Destroy (this.gameObject, timeout);
	}
	
	void OnDisable(){
		// Destroy the text object.
		Destroy (gameObject);
	}

	public void setDamage(int _dmg, bool _heal){
		if (!_heal) {
			text.text = "-" + _dmg;
		} else {
            text.text = "+" + Mathf.Abs(_dmg);
			text.color = new Color(6.0f/255.0f, 255.0f/255.0f, 6.0f/255.0f, 240.0f/255.0f);
		}
	}
}
