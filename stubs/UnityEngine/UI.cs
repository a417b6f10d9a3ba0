// Stand-in for the Unity engine (UnityEngine.UI, Canvas, CanvasGroup): the UI components keep the values the scripts set and give them back; toggles, sliders and input fields fire their events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		public bool raycastTarget = true;
		Material m_Material;
		public Material material
		{
			get { return m_Material ?? (m_Material = new Material()); }
			set { m_Material = value; }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		/// <summary>
		/// This stub leaves the size unchanged, while Unity resizes the RectTransform to the
		/// sprite's pixel size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class RawImage : Graphic
	{
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		protected virtual void Awake() { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public UnityEvent onClick = new UnityEvent();
		/// <summary>
		/// Unity also ignores clicks from buttons other than the left one; this stub ignores the
		/// event data and invokes on any click.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData _eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool m_IsOn;
		ToggleGroup m_Group;

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				OnDisable();
				m_Group = value;
				OnEnable();
			}
		}

		// as in Unity, only active toggles belong to their group
		protected virtual void OnEnable()
		{
			if (m_Group == null || !isActiveAndEnabled) return;
			if (!m_Group.toggles.Contains(this)) m_Group.toggles.Add(this);
			if (m_IsOn) m_Group.NotifyToggleOn(this);
		}
		protected virtual void OnDisable() { if (m_Group != null) m_Group.toggles.Remove(this); }

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				// as in Unity: a group without allowSwitchOff keeps its last toggle on
				if (m_Group != null && isActiveAndEnabled && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public virtual void OnPointerClick(PointerEventData _eventData) { if (interactable && isActiveAndEnabled) isOn = !isOn; }
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;
		internal readonly List<Toggle> toggles = new List<Toggle>();

		internal void NotifyToggleOn(Toggle _toggle)
		{
			foreach (Toggle t in toggles.ToArray())
				if (t != _toggle) t.isOn = false;
		}

		internal bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
	}

	public class InputField : Selectable
	{
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();
		string m_Text = "";
		public string text
		{
			get { return m_Text; }
			set
			{
				if (m_Text == (value ?? "")) return;
				m_Text = value ?? "";
				onValueChanged.Invoke(m_Text);
			}
		}
	}

	public class Slider : Selectable
	{
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		float m_Value;
		public float value
		{
			get { return m_Value; }
			set
			{
				// Unlike Unity's Slider, this stub neither clamps to a minimum or maximum nor
				// rounds to whole numbers. Any float is kept and reported as it is.
				if (m_Value == value) return;
				m_Value = value;
				onValueChanged.Invoke(m_Value);
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public float verticalNormalizedPosition;
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;
	}
}
