// Stand-in for the Unity engine (Transform, RectTransform, Space): a real hierarchy; world position, rotation and scale computed from the local values of the parents; RectTransform keeps its layout values (anchoredPosition is localPosition's x and y; no layout is solved); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentField; } set { SetParent(value, true); } }
		public Transform root { get { return parentField == null ? this : parentField.root; } }
		public Transform GetChild(int _index) { return children[_index]; }

		public void SetParent(Transform _parent, bool _worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentField != null) parentField.children.Remove(this);
			parentField = _parent;
			if (_parent != null) _parent.children.Add(this);
			if (_worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) EngineLoop.activationChanged(gameObject, !wasActive);
		}

		static float div(float _a, float _b) { return _b == 0 ? _a : _a / _b; }

		public int GetSiblingIndex() { return parentField == null ? EngineLoop.roots().IndexOf(this) : parentField.children.IndexOf(this); }
		public void SetSiblingIndex(int _index)
		{
			// On a root object this stub does nothing, while Unity reorders the scene's root
			// objects.
			if (parentField == null) return;
			parentField.children.Remove(this);
			parentField.children.Insert(Math.Max(0, Math.Min(_index, parentField.children.Count)), this);
		}
		public void SetAsLastSibling() { if (parentField != null) SetSiblingIndex(parentField.children.Count); }

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 _p)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, _p);
			return parentField == null ? p : parentField.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 _p)
		{
			Vector3 p = (parentField == null ? _p : parentField.InverseTransformPoint(_p)) - localPosition;
			p = Quaternion.Inverse(localRotation) * p;
			return new Vector3(div(p.x, localScale.x), div(p.y, localScale.y), div(p.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 _d) { return rotation * _d; }
		public Vector3 InverseTransformDirection(Vector3 _d) { return Quaternion.Inverse(rotation) * _d; }

		public void Rotate(Vector3 _eulers, Space _relativeTo)
		{
			Quaternion q = Quaternion.Euler(_eulers);
			if (_relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float _x, float _y, float _z) { Rotate(new Vector3(_x, _y, _z), Space.Self); }
		public void Rotate(float _x, float _y, float _z, Space _relativeTo) { Rotate(new Vector3(_x, _y, _z), _relativeTo); }

		public void LookAt(Transform _target) { LookAt(_target.position); }
		public void LookAt(Vector3 _worldPosition)
		{
			Vector3 d = _worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// In this stub these are plain fields with no tie to sizeDelta, anchors or position,
		/// whereas Unity computes them from those values and moves the rectangle when they are set.
		/// </summary>
		public Vector2 offsetMin, offsetMax;

		/// <summary>
		/// This stub centres the rect on the pivot at all times and builds it from sizeDelta only,
		/// whereas Unity uses the pivot and the anchors. For example, a sizeDelta of (200, 50)
		/// gives x -100, y -25, width 200, height 50.
		/// </summary>
		public Rect rect { get { return new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		// replaces the plain Transform of a game object, keeping its place in the hierarchy
		internal void takeOver(Transform _old)
		{
			localPosition = _old.localPosition;
			localRotation = _old.localRotation;
			localScale = _old.localScale;
			parentField = _old.parentField;
			if (parentField != null) parentField.children[parentField.children.IndexOf(_old)] = this;
			children = _old.children;
			foreach (Transform c in children) c.parentField = this;
			_old.destroyed = true;
		}
	}
}
