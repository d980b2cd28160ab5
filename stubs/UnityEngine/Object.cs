// Stand-in for Unity's UnityEngine.Object: the base of everything the engine owns. A destroyed
// object compares equal to null, as in Unity; Instantiate clones objects and whole hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName;
		public HideFlags hideFlags;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, Time.time + t); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return CloneGameObject(go, go.transform.position, go.transform.rotation);
			if (original is Component c) return ((GameObject)Instantiate(c.gameObject)).GetComponent(c.GetType());
			// Any other object gets a shallow memberwise copy here, so its lists and nested
			// objects stay shared with the original, whereas Unity copies their serialized data.
			Object copy = (Object)original.MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original is Component c) return CloneGameObject(c.gameObject, position, rotation).GetComponent(c.GetType());
			return CloneGameObject((GameObject)original, position, rotation);
		}

		// Unity's serializer copies the serialized fields of every component; references into the
		// cloned hierarchy are pointed at the clones, others stay shared (assets, outside objects).
		static GameObject CloneGameObject(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneShell(original, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.transform.localScale = original.transform.localScale;
			clone.RefreshActive();
			return clone;
		}

		static GameObject CloneShell(GameObject original, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var clone = new GameObject(original.name, true);
			clone.activeSelf = original.activeSelf;
			map[original] = clone;
			map[original.transform] = clone.transform;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localRotation = original.transform.localRotation;
			clone.transform.localScale = original.transform.localScale;
			if (parent != null) clone.transform.AttachTo(parent);
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in original.transform.children)
				CloneShell(child.gameObject, clone.transform, map, pairs);
			return clone;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CloneValue(f.GetValue(from), map));
				}
			}
			if (from is Object fo) ((Object)to).hideFlags = fo.hideFlags;
		}

		static object CloneValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Type t = value.GetType();
			if (value is Object || t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
			if (value is Array arr)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object o in list) copy.Add(CloneValue(o, map));
				return copy;
			}
			if (t.IsSerializable && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(t, true);
				// Recording the copy in map keeps one shared instance shared in the clone, whereas
				// Unity's default serializer copies a plain serializable class by value at each
				// field that refers to it.
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			// Objects of non-serializable classes, and delegates, are shared with the clone here;
			// Unity does not serialize such fields, so its clone keeps the value its own
			// construction gave them.
			return value;
		}
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
}
