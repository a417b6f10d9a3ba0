/*
 * A panel opened and closed through menuManager. The isOpen setter drives the Animator's IsOpen
 * bool, raycast blocking, the fly sound and highlight refresh, and on closing it reports its layer
 * to the manager. Awake forces the closed state and stretches the RectTransform over its anchors.
 * Start deactivates the panel unless disableOnStart is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class menu : MonoBehaviour {
    public bool isOpen {
		get { return _isOpen; }
		set {
            // Changes take effect only when the value differs, so the side effects and the close
            // callback run once per change.
            if ( _isOpen != value) {
                _isOpen = value;
                animator.SetBool("IsOpen", value);
                canvasGroup.blocksRaycasts = value;
                if (sound) {
                    soundManager.play("sfx_window_fly-" + (value ? "in" : "out"));
                }
                BroadcastMessage("updateHighlight", SendMessageOptions.DontRequireReceiver);

                if (value == false && manager != null)
                    manager.closeMenuCallback(layer, this);
            }
        }
	}

	/// <summary>
	/// For alpha0OnStart menus, toggling interactivity also shows the panel (alpha 1) or hides it
	/// (alpha 0).
	/// </summary>
	public bool IsInteractable {
		get { return canvasGroup.interactable; }
		set { 
			canvasGroup.blocksRaycasts = value;
			canvasGroup.interactable = value;
			if (alpha0OnStart) {
				if (value) {
					GetComponent<CanvasGroup> ().alpha = 1;
				} else {
					GetComponent<CanvasGroup> ().alpha = 0;
				}
			}
		}
	}

	public bool closeOnDisable;
	public bool showTopbar;
	public bool blendException;
	public bool noBlend;
	public string headlineKey = string.Empty;
	public bool alpha0OnStart;
	public bool isMessage;
	public Text txtHeadLine;
	public bool disableOnStart = true;
	public bool sound = true;

	[System.NonSerialized]
	public menuManager manager;
	[System.NonSerialized]
	public int layer;

	/// <summary>
	/// Starts true so that Awake's isOpen = false passes the change check and applies the closed
	/// state.
	/// </summary>
	private bool _isOpen = true;

	Animator animator;
	CanvasGroup canvasGroup;

	void Awake () {
		animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
		isOpen = false;
		RectTransform rt = GetComponent<RectTransform>();
		Vector2 v = new Vector2 (0f, 0f);
		// Zero offsets make the panel fill its anchor rectangle.
		rt.offsetMin = v;
		rt.offsetMax = v;
	}
	public void Start () {
		gameObject.SetActive (!disableOnStart);
		if (alpha0OnStart) {
			gameObject.GetComponent<CanvasGroup> ().alpha = 0;
		}
		refreshHeadline ();

	}

	public void refreshHeadline () {
		refreshHeadline (headlineKey);
	}
	public void refreshHeadline (string _key) {
		if (txtHeadLine != null) {
			txtHeadLine.text = localization.getLocalizedString (_key, _key);
		}
	}

	public void animationFinished () {
		gameObject.SetActive (false);
	}

	public void clickCloseButton () {
		manager.closeMenu (this);
	}
	public void clickCloseButton (menu _toggleMenu) {
		// A null argument closes this menu. Otherwise the given menu is opened on this menu's
		// layer.
		if (_toggleMenu == null) {
			manager.closeMenu (this);
		} else {
			manager.openMenu (layer, _toggleMenu);
		}
	}

	public void OnDisable () {
		// A menu marked closeOnDisable that is disabled while open asks its manager to close it,
		// so manager must already be assigned.
		if (isOpen == true && closeOnDisable)
			manager.closeMenu(this);
	}

}
