// Stand-in for Unity (UnityEngine): Object, destroyed objects compare equal to null; Instantiate clones hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Takes effect at the end of the frame (at once when the host calls it outside frames and loads).
		public static void Destroy(Object obj) { if (obj) Host.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.dontDestroy = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Host.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type) { var all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }

		/// <summary>
		/// Non-GameObject arguments throw InvalidCastException here, while Unity can also
		/// instantiate a component (cloning its GameObject) or a ScriptableObject.
		/// </summary>
		public static Object Instantiate(Object original) { return Clone((GameObject)original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone((GameObject)original, position, rotation); }

		// Clones the hierarchy; serialized fields are copied, references inside the hierarchy point to the clones.
		static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneObject(original.transform, null, map, pairs);
			root.name = original.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (var p in pairs) if (p.Value is MonoBehaviour mb) Host.Wake(mb);
			return root;
		}

		static GameObject CloneObject(Transform src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.gameObject.name) { tag = src.gameObject.tag, self = src.gameObject.self };
			Transform t = go.transform;
			t.lp = src.lp; t.lr = src.lr; t.ls = src.ls;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			map[src.gameObject] = go; map[src] = t;
			foreach (var c in src.gameObject.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (var child in src.children) CloneObject(child, t, map, pairs);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).on = b.on;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool builtin = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (builtin && !f.IsInitOnly || Serializer.IsSerialized(f)) f.SetValue(dst, Remap(f.GetValue(src), map));
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
			// Arrays of primitives come back unchanged, so the original and the clone share one
			// array, where Unity gives the clone its own copy.
			if (v is Array a && !a.GetType().GetElementType().IsPrimitive)
			{
				var copy = (Array)a.Clone();
				if (a.Rank == 1) for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) copy.Add(Remap(e, map));
				return copy;
			}
			// Instances of [Serializable] classes are returned by reference, so the original and
			// the clone share them, while Unity deep-copies such fields on Instantiate.
			return v;
		}
	}

	// Unity's serializer defaults: serialized fields of strings, arrays, lists and [Serializable] classes are never null.
	static class Serializer
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static bool IsClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& (t.IsSerializable || t.Namespace == "UnityEngine") && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static bool Serializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine" || IsClass(t);
		}

		internal static void Fill(object target, int depth)
		{
			if (depth > 7) return;
			for (Type t = target.GetType(); t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
				{
					if (!IsSerialized(f)) continue;
					object v = f.GetValue(target), n = v ?? Make(f.FieldType, depth);
					if (n != null && v == null) f.SetValue(target, n);
					if (n is IList l && !(n is Array a && a.Rank > 1))
					{
						Type e = n is Array ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
						if (e != null && IsClass(e))
							for (int i = 0; i < l.Count; i++) { if (l[i] == null) l[i] = Make(e, depth); Fill(l[i], depth + 1); }
					}
					else if (n != null && IsClass(n.GetType())) Fill(n, depth + 1);
				}
		}

		static object Make(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType()) ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]) ? Activator.CreateInstance(t) : null;
			return IsClass(t) && depth < 7 ? Activator.CreateInstance(t) : null;
		}
	}

	public class ScriptableObject : Object { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
