// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): Invoke and coroutines on the host's frame loop.
using System;
using System.Collections;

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
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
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
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public void Invoke(string method, float time) => Add(method, time);
		void Add(string m, float t) => Engine.invokes.Add(new Engine.Inv { mb = this, name = m, due = Engine.now + t, frame = Time.frameCount });
		public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.mb, this) && i.name == method);

		public Coroutine StartCoroutine(IEnumerator routine) => Start(routine);

		Coroutine Start(IEnumerator e)
		{
			if (!go.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { e = e, mb = this };
			Engine.cos.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine) => Stop(c => c.e == routine);
		public void StopAllCoroutines() => Stop(c => true);

		void Stop(Func<Coroutine, bool> which)
		{
			foreach (var c in Engine.cos)
				if (ReferenceEquals(c.mb, this) && which(c)) c.done = true;
		}
	}
}
