// Stand-in for the Unity engine (the player loop): the host calls EngineLoop.frame(dt) for each frame; it runs Start, mouse messages, Update, coroutines, LateUpdate, OnGUI and the destroys in Unity's order. Exceptions in scripts are printed and the frame goes on, as in Unity. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool quitRequested;
		// while the host builds a scene, Awake waits until all its objects and fields are in place, as in a loaded scene
		internal static bool building;
		static GameObject mouseTarget;

		// host side: true after quit() (or Application.Quit at the end of a frame)
		public static bool hasQuit { get; private set; }
		// host side: the number of exceptions the scripts threw
		public static int exceptions { get; private set; }

		// host side: one frame of _dt seconds
		public static void frame(float _dt)
		{
			if (hasQuit) return;
			SceneManager.loadPending();
			Time.advance(_dt);
			Input.beginFrame();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.awoken || mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				message(mb, "Start");
			}
			mouseMessages();
			runAll("Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.lastStep != Time.frameCount && ready(co)) step(co);
			coroutines.RemoveAll(c => c.done);
			runAll("LateUpdate");
			Event.next();
			runAll("OnGUI");
			List<Object> due = new List<Object>();
			doomed.RemoveAll(d => { if (d.Value > Time.time) return false; due.Add(d.Key); return true; });
			foreach (Object o in due) destroyNow(o);
			if (quitRequested) quit();
		}

		// host side: OnApplicationQuit to all scripts, then everything is destroyed
		public static void quit()
		{
			if (hasQuit) return;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) message(mb, "OnApplicationQuit");
			foreach (Transform t in roots()) destroyNow(t.gameObject);
			hasQuit = true;
		}

		static void runAll(string _method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) message(mb, _method);
		}

		// OnMouseDown / OnMouseDrag / OnMouseUp for the collider under the pointer, seen from Camera.main
		static void mouseMessages()
		{
			if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity))
			{
				mouseTarget = hit.collider.gameObject;
				mouseTarget.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			else if (mouseTarget != null && Input.GetMouseButton(0)) mouseTarget.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			if (mouseTarget != null && Input.GetMouseButtonUp(0))
			{
				mouseTarget.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				mouseTarget = null;
			}
		}

		internal static List<Transform> roots()
		{
			List<Transform> l = new List<Transform>();
			foreach (GameObject go in objects) if (go.transform.parent == null) l.Add(go.transform);
			return l;
		}

		// a method of the script's class or its bases, any visibility, with _args parameters
		internal static MethodInfo findMethod(Type _type, string _name, int _args)
		{
			string key = _type.FullName + "." + _name + "/" + _args;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = _type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == _name && m.GetParameters().Length == _args) { found = m; break; }
			return methods[key] = found;
		}

		static void message(MonoBehaviour _mb, string _name)
		{
			MethodInfo m = findMethod(_mb.GetType(), _name, 0);
			if (m != null) call(_mb, m, null);
		}

		// calls the method; an exception it throws is reported and the frame goes on
		internal static void call(Component _target, MethodInfo _method, object[] _args)
		{
			try
			{
				_method.Invoke(_target, _args);
			}
			catch (TargetInvocationException e) { report(e.InnerException); }
		}

		internal static void report(Exception _e)
		{
			exceptions++;
			Console.WriteLine(_e.GetType().Name + ": " + _e.Message + "\n" + _e.StackTrace);
		}

		internal static void wake(MonoBehaviour _mb)
		{
			if (building) return;
			_mb.awoken = true;
			message(_mb, "Awake");
			if (_mb.enabled && !_mb.destroyed && _mb.gameObject.activeInHierarchy && !_mb.onEnableCalled) enableChanged(_mb, true);
		}

		internal static void enableChanged(MonoBehaviour _mb, bool _enabled)
		{
			if (_mb.onEnableCalled == _enabled) return;
			_mb.onEnableCalled = _enabled;
			message(_mb, _enabled ? "OnEnable" : "OnDisable");
		}

		// a game object tree became active or inactive in the hierarchy
		internal static void activationChanged(GameObject _go, bool _active)
		{
			if (_go.destroyed) return;
			foreach (Component c in _go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (_active)
				{
					if (!mb.awoken) wake(mb);
					else if (mb.enabled) enableChanged(mb, true);
				}
				else
				{
					enableChanged(mb, false);
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in _go.transform.children.ToArray())
				if (child.gameObject.activeSelf) activationChanged(child.gameObject, _active);
		}

		internal static void destroyLater(Object _obj, float _delay)
		{
			if (_obj is GameObject || _obj is Component) doomed.Add(new KeyValuePair<Object, float>(_obj, Time.time + _delay));
			else _obj.destroyed = true;
		}

		internal static void destroyNow(Object _obj)
		{
			if (_obj.destroyed || _obj is Transform) return;
			if (_obj is GameObject go)
			{
				if (go.activeInHierarchy) activationChanged(go, false);
				destroyTree(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component c = (Component)_obj;
			if (c is MonoBehaviour mb) endBehaviour(mb);
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		static void destroyTree(GameObject _go)
		{
			foreach (Transform child in _go.transform.children.ToArray()) destroyTree(child.gameObject);
			foreach (Component c in _go.components.ToArray())
			{
				if (c is MonoBehaviour mb) endBehaviour(mb);
				c.destroyed = true;
			}
			objects.Remove(_go);
			_go.destroyed = true;
		}

		static void endBehaviour(MonoBehaviour _mb)
		{
			enableChanged(_mb, false);
			_mb.StopAllCoroutines();
			if (_mb.awoken) message(_mb, "OnDestroy");
			_mb.destroyed = true;
			behaviours.Remove(_mb);
		}

		// scene change: all objects but the DontDestroyOnLoad ones go
		internal static void clearScene()
		{
			foreach (Transform t in roots())
				if (!t.gameObject.dontDestroyOnLoad) destroyNow(t.gameObject);
			mouseTarget = null;
		}

		internal static Coroutine start(MonoBehaviour _owner, IEnumerator _routine)
		{
			Coroutine co = new Coroutine { owner = _owner, routine = _routine };
			coroutines.Add(co);
			step(co);
			return co;
		}

		static bool ready(Coroutine _co)
		{
			object wait = _co.routine.Current;
			if (wait is WaitForSeconds) return Time.time >= _co.resumeAt;
			return true;
		}

		internal static void step(Coroutine _co)
		{
			_co.lastStep = Time.frameCount;
			try
			{
				if (!_co.routine.MoveNext())
				{
					_co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				_co.done = true;
				report(e);
				return;
			}
			object wait = _co.routine.Current;
			if (wait is WaitForSeconds w) _co.resumeAt = Time.time + w.seconds;
		}
	}
}
