// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): Invoke and coroutines on the host's frame loop.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, on;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public Component GetComponent(string type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string method, SendMessageOptions options) => go.SendMessage(method, null, options);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(method, value, options);
	}

	public class Behaviour : Component
	{
		internal bool en = true;

		public bool enabled
		{
			get => en;
			set
			{
				if (en == value) return;
				en = value;
				Engine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled => en && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public void Invoke(string method, float time) => Add(method, time, 0);
		public void InvokeRepeating(string method, float time, float repeatRate) => Add(method, time, repeatRate);
		void Add(string m, float t, float rate) => Engine.invokes.Add(new Engine.Inv { mb = this, name = m, due = Engine.now + t, rate = rate, frame = Time.frameCount });
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.mb, this));
		public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.mb, this) && i.name == method);
		public bool IsInvoking() => Engine.invokes.Any(i => ReferenceEquals(i.mb, this));
		public bool IsInvoking(string method) => Engine.invokes.Any(i => ReferenceEquals(i.mb, this) && i.name == method);

		public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);

		public Coroutine StartCoroutine(string method, object value = null)
		{
			var m = Engine.Find(GetType(), method);
			var mi = value != null && m.one != null ? m.one : m.none ?? m.one;
			return Start((IEnumerator)mi.Invoke(this, mi == m.one ? new[] { value } : null), method);
		}

		Coroutine Start(IEnumerator e, string method)
		{
			if (!go.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { e = e, mb = this, name = method };
			Engine.cos.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine) => Stop(c => c.e == routine);
		public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
		public void StopCoroutine(string method) => Stop(c => c.name == method);
		public void StopAllCoroutines() => Stop(c => true);

		void Stop(Func<Coroutine, bool> which)
		{
			foreach (var c in Engine.cos)
				if (ReferenceEquals(c.mb, this) && which(c)) c.done = true;
		}
	}
}
