// Stand-in for Unity's GameObject: a named holder of components in a Transform hierarchy, with
// activation (which wakes and enables its behaviours), lookup by name or path, and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true, wasActive;
		readonly Transform tr;

		public GameObject(string name) : this(name, true) { RefreshActive(); }
		public GameObject(string name, params Type[] types) : this(name, true)
		{
			foreach (Type t in types) AddComponent(t);
			RefreshActive();
		}
		internal GameObject(string name, bool shell)
		{
			this.name = name;
			tr = new Transform();
			Attach(tr);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return activeSelfField; } internal set { activeSelfField = value; } }
		public bool activeInHierarchy { get { return !destroyed && activeSelfField && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			if (c is Animation a) Engine.animations.Add(a);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(type, true);
			InitSerialized(c, 0);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
			return c;
		}

		// As Unity's serializer does for a new component: null serialized arrays become empty and
		// null [Serializable] class fields become new instances.
		static void InitSerialized(object o, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsNotSerialized || f.IsInitOnly || f.GetValue(o) != null) continue;
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object v = Activator.CreateInstance(t);
					f.SetValue(o, v);
					InitSerialized(v, depth + 1);
				}
			}
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentsInChildren(type, false).FirstOrDefault();
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}
		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(components.Where(c => c && type.IsInstanceOfType(c)));
			foreach (Transform child in tr.children.ToArray()) child.gameObject.Collect(type, includeInactive, found);
		}

		public void SetActive(bool value)
		{
			activeSelfField = value;
			RefreshActive();
		}

		public void SetActiveRecursively(bool state)
		{
			SetActiveTree(state);
			RefreshActive();
		}
		void SetActiveTree(bool state)
		{
			activeSelfField = state;
			foreach (Transform child in tr.children) child.gameObject.SetActiveTree(state);
		}

		// Wakes and enables, or disables, the behaviours of every object in this subtree whose
		// active-in-hierarchy state changed.
		internal void RefreshActive()
		{
			if (destroyed) return;
			bool now = activeInHierarchy;
			if (now != wasActive)
			{
				wasActive = now;
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && c)
					{
						if (now) Engine.Wake(mb);
						else if (mb.awoken && mb.enabled) { Engine.StopCoroutines(mb); Engine.Call(mb, "OnDisable"); }
					}
			}
			foreach (Transform child in tr.children.ToArray()) child.gameObject.RefreshActive();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && c && Engine.Call(mb, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.tr;
				int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.gameObject.name == parts[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}
}
