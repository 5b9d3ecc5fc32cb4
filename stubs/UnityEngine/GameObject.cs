// Stand-in for Unity (UnityEngine): GameObject, its components, activation and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, dontDestroy, isAsset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host.objects.Add(this);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		// Parent first, then the children depth first.
		internal List<GameObject> Subtree()
		{
			var all = new List<GameObject> { this };
			for (int i = 0; i < all.Count; i++) foreach (var t in all[i].transform.children) all.Add(t.gameObject);
			return all;
		}

		#region Activation
		public bool activeInHierarchy { get { return self && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			var before = Host.States(this);
			self = value;
			Host.Apply(before);
		}
		#endregion

		#region Components
		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Serializer.Fill(c, 0);
			if (c is MonoBehaviour mb) Host.Wake(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = Host.FindType(className);
			if (t != null) return AddComponent(t);
			Debug.LogError("AddComponent: script '" + className + "' not found");
			return null;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		#endregion

		#region Messages
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in components.ToArray()) if (c is MonoBehaviour mb) received |= Host.Call(mb, methodName, value);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		#endregion

		#region Find
		// Active objects only; "a/b" walks down from an object named "a".
		public static GameObject Find(string name)
		{
			// The leading '/' is trimmed, so a name such as "/a" matches any object named "a",
			// where in Unity it matches only root objects.
			string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (var go in Host.objects.ToArray())
			{
				if (go.name != parts[0] || !go.activeInHierarchy) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An unknown tag gives an empty array here; Unity throws for a tag that is not defined
			// in the project.
			return Host.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
		#endregion
	}
}
