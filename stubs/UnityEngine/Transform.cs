// Stand-in for Unity's engine (the host): Transform (hierarchy, position, rotation and scale composed as in Unity).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { Self }

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get => parentT; set => SetParent(value); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			// Nothing here stops the transform itself or one of its descendants from becoming the
			// parent, which Unity refuses with an error.
			if (ReferenceEquals(p, parentT)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			localScale = p is null ? scale : Div(scale, p.lossyScale);
		}

		public Vector3 position
		{
			get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT is null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT is null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT is not null) p = parentT.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}


		// Moves along the object's own axes (rotation only, not scale).
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? rotation * translation : translation;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// Direct children (inactive ones too); a path "a/b" goes down level by level.
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) is null) return null;
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public Transform GetChild(int index) => children[index];
		public int childCount => children.Count;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		static Vector3 Div(Vector3 a, Vector3 b) =>
			new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}
}
