// Stand-in for the Unity engine (GameObject, Component, Behaviour, MonoBehaviour, coroutines, SendMessage): components on game objects with Unity's lifecycle (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy) run by EngineLoop; messages find private methods by name; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool dontDestroyOnLoad;

		public GameObject(string _name)
		{
			name = _name;
			components.Add(new Transform { gameObject = this });
			EngineLoop.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy { get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool _value)
		{
			if (activeSelfField == _value || destroyed) return;
			bool was = activeInHierarchy;
			activeSelfField = _value;
			if (was != activeInHierarchy) EngineLoop.activationChanged(this, !was);
		}


		public T AddComponent<T>() where T : Component { return (T)addComponent(typeof(T), true); }

		internal Component addComponent(Type _type, bool _wake)
		{
			if (_type == typeof(RectTransform) || _type == typeof(Transform))
			{
				// a RectTransform takes the place of the Transform, as in Unity
				if (transform.GetType() == _type) return transform;
				RectTransform rt = new RectTransform { gameObject = this };
				rt.takeOver(transform);
				components[0] = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(_type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				EngineLoop.behaviours.Add(mb);
				if (_wake && activeInHierarchy) EngineLoop.wake(mb);
			}
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type _type) { foreach (Component c in components) if (_type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> l = new List<T>();
			collect(this, l);
			return l.ToArray();
		}
		// the active ones only
		static void collect<T>(GameObject _go, List<T> _list)
		{
			if (!_go.activeInHierarchy) return;
			foreach (Component c in _go.components) if (c is T t) _list.Add(t);
			foreach (Transform child in _go.transform.children) collect(child.gameObject, _list);
		}

		// only DontRequireReceiver is used: a message without a receiver is no error
		public void SendMessage(string _methodName, SendMessageOptions _options) { deliver(_methodName); }
		public void BroadcastMessage(string _methodName, SendMessageOptions _options) { deliver(GetComponentsInChildren<MonoBehaviour>(), _methodName); }
		void deliver(string _methodName) { if (!destroyed && activeInHierarchy) deliver(GetComponents<MonoBehaviour>(), _methodName); }

		// calls the parameterless method on each script
		static void deliver(MonoBehaviour[] _scripts, string _methodName)
		{
			foreach (MonoBehaviour c in _scripts)
			{
				if (c.destroyed) continue;
				MethodInfo m = EngineLoop.findMethod(c.GetType(), _methodName, 0);
				if (m != null) EngineLoop.call(c, m, null);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string _methodName, SendMessageOptions _options) { gameObject.SendMessage(_methodName, _options); }
		public void BroadcastMessage(string _methodName, SendMessageOptions _options) { gameObject.BroadcastMessage(_methodName, _options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken) EngineLoop.enableChanged(mb, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledField && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineLoop.start(this, _routine);
		}

		public void StopCoroutine(Coroutine _routine) { if (_routine != null) _routine.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine co in EngineLoop.coroutines) if (co.owner == this) co.done = true; }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int lastStep;
		internal float resumeAt;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float _seconds) { seconds = _seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
