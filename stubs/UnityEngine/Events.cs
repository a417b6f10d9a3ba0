// Stand-in for the Unity engine (UnityEngine.Events): listeners kept in a list and called in order on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 _arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction _call) { calls.Add(_call); }
		public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> _call) { calls.Add(_call); }
		public void Invoke(T0 _arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(_arg0); }
	}
}
