// Stand-in for Unity's Transform (UnityEngine): the hierarchy and local/world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Space has only Self here; Unity's also has World.
	/// </summary>
	public enum Space { Self }

	public class Transform : Component
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position { get => p is null ? lp : p.TransformPoint(lp); set => lp = p is null ? value : p.InverseTransformPoint(value); }
		public Quaternion rotation { get => p is null ? lr : p.rotation * lr; set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Transform root => p is null ? this : p.root;
		public int childCount => kids.Count;
		public Transform GetChild(int i) => kids[i];
		public Transform parent { get => p; set => SetParent(value); }

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 wp = position, sc = lossyScale;
			Quaternion wr = rotation;
			Attach(parent);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				ls = p is null ? sc : Div(sc, p.lossyScale);
			}
			Engine.Refresh(go);
		}

		internal void Attach(Transform parent)
		{
			p?.kids.Remove(this);
			p = parent is null || parent.destroyed ? null : parent;
			p?.kids.Add(this);
		}

		public Transform Find(string path)
		{
			var t = this;
			foreach (var s in path.Split('/'))
				if ((t = t.kids.Find(k => k.name == s)) is null) return null;
			return t;
		}

		public Vector3 TransformPoint(Vector3 v)
		{
			v = lp + lr * Vector3.Scale(ls, v);
			return p is null ? v : p.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if (!(p is null)) v = p.InverseTransformPoint(v);
			return Div(Quaternion.Inverse(lr) * (v - lp), ls);
		}

		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 point) => LookAt(point, Vector3.up);

		public void LookAt(Vector3 point, Vector3 worldUp)
		{
			var d = point - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) lr = lr * q;
			else rotation = q * rotation;
		}
	}
}
