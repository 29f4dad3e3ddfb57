// Stand-in for Unity's GameObject (UnityEngine): components, activation, tags, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, prefab, keep;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			Engine.objs.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.p is null || transform.p.go.activeInHierarchy);
		internal bool Live => !destroyed && activeInHierarchy && !transform.root.go.prefab;

		public void SetActive(bool v)
		{
			if (self == v) return;
			self = v;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var q in r.types)
					if (GetComponent(q) == null) AddComponent(q);
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			Engine.Refresh(c);
			return c;
		}

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).OfType<T>().ToArray();

		IEnumerable<Component> Tree(bool all)
		{
			if (!all && !activeInHierarchy) yield break;
			foreach (var c in comps.ToArray()) yield return c;
			foreach (var k in transform.kids.ToArray())
				foreach (var c in k.go.Tree(all)) yield return c;
		}

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Live) return;
			bool hit = false;
			foreach (var c in comps.ToArray())
				if (!c.destroyed) hit |= Engine.Call(c, method, value);
			if (!hit && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static IEnumerable<GameObject> Scene => Engine.objs.Where(g => g.Live);

		public static GameObject Find(string path)
		{
			var p = path.Split('/');
			return Scene.FirstOrDefault(g => Match(g.transform, p));
		}

		static bool Match(Transform t, string[] p)
		{
			for (int i = p.Length - 1; i >= 0; i--)
			{
				if (p[i] == "") return i == 0 && t is null;
				if (t is null || t.name != p[i]) return false;
				t = t.p;
			}
			return true;
		}

		/// <summary>
		/// A tag that was never defined just finds nothing here (null from FindWithTag and
		/// FindGameObjectWithTag, an empty array from FindGameObjectsWithTag). Unity throws a
		/// UnityException for an undefined tag in all three.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Scene.FirstOrDefault(g => g.tag == tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.Where(g => g.tag == tag).ToArray();
	}
}
