// Stand-in for the Unity engine (UnityEngine.EventSystems): nothing is drawn, so a raycast finds no UI under the pointer; the host clicks through OnPointerClick or SendMessage.
using System.Collections.Generic;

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
			set { m_Current = value; }
		}

		void OnEnable() { m_Current = this; }

		public void RaycastAll(PointerEventData _eventData, List<RaycastResult> _results) { _results.Clear(); }
	}

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem _eventSystem) { }
	}

	public struct RaycastResult { }

	public interface IPointerClickHandler { }
}
