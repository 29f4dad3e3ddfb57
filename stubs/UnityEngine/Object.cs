// Stand-in for Unity's Object (UnityEngine): identity, a destroyed object equal to null, Destroy, Instantiate and FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int ids;
		int id = ++ids;
		internal bool destroyed;
		public virtual string name { get; set; }

		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object b ? this == b : o is null && destroyed;
		public override int GetHashCode() => id;
		static bool Gone(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);

		public static void Destroy(Object o, float t = 0)
		{
			if (!Gone(o)) Engine.destroys.Add((o, Engine.now + t));
		}

		public static void DontDestroyOnLoad(Object o)
		{
			var g = o as GameObject ?? (o as Component)?.gameObject;
			// For a GameObject or Component that is not at the root, this stub marks its root to
			// be kept. Unity only keeps root GameObjects and logs a warning for any other object.
			if (g) g.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T o) where T : Object => (T)Clone(o, null, false, null);
		public static T Instantiate<T>(T o, Vector3 p, Quaternion r) where T : Object => (T)Clone(o, null, true, (p, r));

		static Object Clone(Object o, Transform parent, bool world, (Vector3 p, Quaternion r)? pose)
		{
			if (Gone(o)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = o as GameObject ?? (o as Component)?.gameObject;
			if (src is null)
			{
				var c = (Object)o.MemberwiseClone();
				c.id = ++ids;
				c.name = o.name + "(Clone)";
				return c;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var g = Engine.CloneTree(src, map);
			g.name = src.name + "(Clone)";
			Transform t = g.transform, st = src.transform;
			if (!(parent is null)) t.Attach(parent);
			if (world || parent is null)
			{
				t.position = pose?.p ?? st.position;
				t.rotation = pose?.r ?? st.rotation;
			}
			Engine.Refresh(g);
			return (Object)map[o];
		}

		internal static List<Object> Found(Type t)
		{
			var r = new List<Object>();
			foreach (var g in Engine.objs)
				if (g.Live)
				{
					if (t.IsInstanceOfType(g)) r.Add(g);
					r.AddRange(g.comps.Where(t.IsInstanceOfType));
				}
			return r;
		}

		public static Object[] FindObjectsOfType(Type t)
		{
			var l = Found(t);
			var a = (Object[])Array.CreateInstance(t, l.Count);
			l.CopyTo(a);
			return a;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Found(typeof(T)).Cast<T>().ToArray();
		public static T FindObjectOfType<T>() where T : Object => (T)Found(typeof(T)).FirstOrDefault();
	}
}
