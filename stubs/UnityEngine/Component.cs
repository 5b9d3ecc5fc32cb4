// Stand-in for Unity (UnityEngine): Component, Behaviour, MonoBehaviour (lifecycle state, coroutines) and yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Component GetComponent(System.Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public AudioSource audio { get { return go.audio; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; on = value; if (this is MonoBehaviour mb) Host.EnabledChanged(mb); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		/// <summary>
		/// Only stored: nothing in this stub reads it, so setting it false does not skip the layout
		/// event as it does in Unity.
		/// </summary>
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Host.Method(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Host.StartRoutine(this, routine, methodName);
		}

		// Only coroutines started by name, as in Unity 4.
		public void StopCoroutine(string methodName)
		{
			foreach (var c in routines) if (c.name == methodName) c.done = true;
			routines.RemoveAll(c => c.done);
		}
		public void StopAllCoroutines()
		{
			foreach (var c in routines) c.done = true;
			routines.Clear();
		}

	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object wait;
		internal int frame;
		internal double until;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
