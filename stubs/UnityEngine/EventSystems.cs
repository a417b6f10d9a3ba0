// Stand-in for the Unity engine (UnityEngine.EventSystems): nothing is drawn, so a raycast finds no UI under the pointer; the host clicks through OnPointerClick or SendMessage.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static EventSystem m_Current;
		public static EventSystem current
		{
			get
			{
				if (m_Current == null) m_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
				return m_Current;
			}
		}


		public void RaycastAll(PointerEventData _eventData, List<RaycastResult> _results) { _results.Clear(); }
	}

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem _eventSystem) { }
	}

	public struct RaycastResult { }

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData _eventData); }

	// the calls a scene hangs on an object's pointer events; here only the click
	public class EventTrigger : MonoBehaviour, IPointerClickHandler
	{
		public class Entry { public UnityEvent<PointerEventData> callback = new UnityEvent<PointerEventData>(); }
		public List<Entry> triggers = new List<Entry>();

		public void OnPointerClick(PointerEventData _eventData) { foreach (Entry e in triggers) e.callback.Invoke(_eventData); }
	}
}
