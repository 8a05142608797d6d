// A plain stand-in for the Unity engine: the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] Vector3 _localPosition;
		[NonSerialized] Quaternion _localRotation = Quaternion.identity;
		[NonSerialized] Vector3 _localScale = Vector3.one;
		[NonSerialized] Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Private in this stub. Unity exposes lossyScale as a public read-only property.
		/// </summary>
		Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, _localPosition); }
			set
			{
				if (_parent == null) { _localPosition = value; return; }
				Vector3 v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				Vector3 s = _parent.lossyScale;
				_localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform root { get { return _parent == null ? this : _parent.root; } }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				_localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				position = p;
				rotation = r;
			}
		}

		public void Rotate(Vector3 eulers) { _localRotation = _localRotation * Quaternion.Euler(eulers); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		internal void CopyLocal(Transform from, Transform newParent)
		{
			_localPosition = from._localPosition;
			_localRotation = from._localRotation;
			_localScale = from._localScale;
			_parent = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		static float Div(float a, float b) { return Math.Abs(b) < 1e-6f ? 0 : a / b; }
	}
}
