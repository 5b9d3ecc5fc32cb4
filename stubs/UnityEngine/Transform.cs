// Stand-in for Unity (UnityEngine): Transform, local position/rotation/scale composed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Private here, while Unity's Transform exposes lossyScale as a public read-only property.
		/// </summary>
		Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Keeps the world position, rotation and (roughly) scale, as Unity 4 does.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (ReferenceEquals(value, parentT)) return;
				var before = Host.States(gameObject);
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p; rotation = r;
				if (value != null) { Vector3 ps = value.lossyScale; ls = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z); }
				Host.Apply(before);
			}
		}

		// Inactive children too; "a/b" walks down.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = lr * Vector3.Scale(ls, p) + lp;
			return parentT == null ? p : parentT.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(p.x / ls.x, p.y / ls.y, p.z / ls.z);
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulerAngles) { lr = lr * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
		}
		public void LookAt(Transform target) { LookAt(target.position); }
	}
}
