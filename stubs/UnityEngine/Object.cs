// Stand-in for the Unity engine (UnityEngine.Object, ScriptableObject, HideFlags, the inspector attributes): objects compare equal to null once destroyed; Instantiate copies a game object tree with its components as Unity does (serialized fields copied, references inside the copied tree pointing at the copies); nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public HideFlags hideFlags { get; set; }

		public static implicit operator bool(Object _o) { return !isNull(_o); }
		public static bool operator ==(Object _a, Object _b)
		{
			bool an = isNull(_a), bn = isNull(_b);
			return an || bn ? an && bn : ReferenceEquals(_a, _b);
		}
		public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
		public override bool Equals(object _other) { return _other is Object o ? this == o : _other == null && isNull(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		static bool isNull(Object _o) { return ReferenceEquals(_o, null) || _o.destroyed; }

		public static void Destroy(Object _obj) { Destroy(_obj, 0); }
		public static void Destroy(Object _obj, float _t) { if (!isNull(_obj)) EngineLoop.destroyLater(_obj, _t); }
		/// <summary>
		/// Marks the root of whatever object it is given, while Unity applies DontDestroyOnLoad
		/// only to root objects and warns for any other object.
		/// </summary>
		public static void DontDestroyOnLoad(Object _target)
		{
			GameObject go = _target is Component c ? c.gameObject : _target as GameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Array.FindAll(Resources.FindObjectsOfTypeAll<T>(), o => (o as GameObject ?? ((Component)(Object)o).gameObject).activeInHierarchy);
		}

		public static T Instantiate<T>(T _original) where T : Object { return (T)clone(_original, null, null, null); }
		public static T Instantiate<T>(T _original, Transform _parent) where T : Object { return (T)clone(_original, _parent, null, null); }
		public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object { return (T)clone(_original, null, _position, _rotation); }
		public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation, Transform _parent) where T : Object { return (T)clone(_original, _parent, _position, _rotation); }

		static Object clone(Object _original, Transform _parent, Vector3? _position, Quaternion? _rotation)
		{
			GameObject src = _original is Component sc ? sc.gameObject : _original as GameObject;
			if (src == null)
			{
				// the only asset the scripts copy is a material
				return new Material((Material)_original) { name = _original.name + "(Clone)" };
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = cloneTree(src, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (Component c in pairs) copyFields(c, (Component)map[c], map);
			if (_parent != null) root.transform.SetParent(_parent, false);
			if (_position.HasValue) root.transform.position = _position.Value;
			if (_rotation.HasValue) root.transform.rotation = _rotation.Value;
			root.SetActive(src.activeSelf);
			return (Object)map[_original];
		}

		// the copy is built inactive, so nothing wakes before all fields are in
		static GameObject cloneTree(GameObject _src, Dictionary<object, object> _map, List<Component> _pairs)
		{
			GameObject go = new GameObject(_src.name);
			go.activeSelfField = false;
			if (_src.transform is RectTransform) go.AddComponent<RectTransform>();
			Transform t = go.transform, st = _src.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			_map[_src] = go;
			_map[st] = t;
			_pairs.Add(st);
			foreach (Component c in _src.components)
			{
				if (c is Transform) continue;
				Component n = go.addComponent(c.GetType(), false);
				_map[c] = n;
				_pairs.Add(c);
				if (c is Behaviour b) ((Behaviour)n).enabledField = b.enabledField;
			}
			foreach (Transform child in st.children)
			{
				GameObject cg = cloneTree(child.gameObject, _map, _pairs);
				cg.activeSelfField = child.gameObject.activeSelfField;
				cg.transform.SetParent(t, false);
			}
			return go;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		// the engine's own types keep all their fields; the game's scripts only what Unity serializes
		static void copyFields(Component _src, Component _dst, Dictionary<object, object> _map)
		{
			for (Type t = _src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				bool engineType = isEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !(isSerializable(f.FieldType) && (f.IsPublic && !f.IsNotSerialized || f.IsDefined(typeof(SerializeField))))) continue;
					f.SetValue(_dst, copyValue(f.GetValue(_src), _map));
				}
			}
		}

		static bool isEngineType(Type _t) { return _t.Namespace != null && _t.Namespace.StartsWith("UnityEngine"); }

		static bool isSerializable(Type _t)
		{
			if (_t.IsPrimitive || _t.IsEnum || _t == typeof(string) || typeof(Object).IsAssignableFrom(_t) || isEngineType(_t)) return true;
			if (_t.IsArray) return isSerializable(_t.GetElementType());
			if (_t.IsGenericType && _t.GetGenericTypeDefinition() == typeof(List<>)) return isSerializable(_t.GetGenericArguments()[0]);
			return !(_t.Namespace ?? "").StartsWith("System") && _t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object copyValue(object _v, Dictionary<object, object> _map)
		{
			if (_v == null) return null;
			Type t = _v.GetType();
			if (_v is Object o) return _map.TryGetValue(o, out object r) ? r : o;
			if (t.IsPrimitive || t.IsEnum || _v is string || _v is Delegate) return _v;
			// A plain object that is reached twice stays shared in the copy, while Unity's
			// serializer gives each field its own copy of a custom class.
			if (!t.IsValueType && _map.TryGetValue(_v, out object done)) return done;
			if (_v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				_map[_v] = na;
				for (int i = 0; i < a.Length; ++i) na.SetValue(copyValue(a.GetValue(i), _map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				_map[_v] = nl;
				foreach (object e in (IList)_v) nl.Add(copyValue(e, _map));
				return nl;
			}
			if ((t.Namespace ?? "").StartsWith("System"))
			{
				try { return Activator.CreateInstance(t, _v); }
				catch (Exception) { return _v; }
			}
			// a struct or a plain class: a new one, field by field
			object n = t.IsValueType ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType) _map[_v] = n;
			// Every instance field of a plain class or struct is copied, private and
			// non-serialized fields included, while Unity's serializer copies only the fields that
			// its rules accept inside custom classes.
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(n, copyValue(f.GetValue(_v), _map));
			return n;
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only constructs the instance, while Unity's CreateInstance also calls the new object's
		/// Awake and OnEnable.
		/// </summary>
		public static ScriptableObject CreateInstance(Type _type)
		{
			return (ScriptableObject)Activator.CreateInstance(_type, true);
		}
	}

	public class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string _header) { } }
	public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string _tooltip) { } }
	public class RangeAttribute : PropertyAttribute { public RangeAttribute(float _min, float _max) { } }
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string _menuName) { } }
	public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
}
