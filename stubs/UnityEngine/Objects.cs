// Stand-in for Unity's object model (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour), headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string object_name;
		internal bool destroyed;

		public virtual string name { get { return object_name; } set { object_name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool a_null = !a, b_null = !b;
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Engine.destroy_queue.Add(o); }

		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }

		public static void DestroyImmediate(Object o, bool allow_destroying_assets) { Engine.DestroyNow(o); }

		public static Object Instantiate(Object original)
		{
			// Unity clones a component's whole GameObject and returns the copy's component. Here
			// any other object, components included, is copied alone, field by field.
			if (original is GameObject go) return go.Clone(null, new Dictionary<object, object>());
			Object copy = (Object)original.MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool is_prefab;
		bool is_active = true;
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
		}

		/// <summary>A template that lives outside the scene (a prefab or a Resources asset): its components do not run.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.SetPrefab(true);
			return go;
		}

		internal void SetPrefab(bool prefab)
		{
			is_prefab = prefab;
			foreach (Transform child in transform.children) child.gameObject.SetPrefab(prefab);
			foreach (Component c in components)
			{
				if (prefab) Engine.live.Remove(c);
				else if (!Engine.live.Contains(c)) Engine.live.Add(c);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool active
		{
			get { return is_active; }
			set
			{
				if (is_active == value) return;
				is_active = value;
				// Deactivating sends no OnDisable, which Unity sends. A script left disabled is
				// not woken here either, though Unity runs Awake on activation whether or not the
				// script is enabled.
				if (value && !is_prefab)
					foreach (Component c in components.ToArray())
						if (c is MonoBehaviour mb && mb.enabled) { Engine.AwakeOnce(mb); Engine.CallMessage(mb, "OnEnable"); }
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.game_object = this;
			c.name = name;
			components.Add(c);
			if (!is_prefab) Engine.live.Add(c);
			if (c is MonoBehaviour mb && is_active && !is_prefab) { Engine.AwakeOnce(mb); Engine.CallMessage(mb, "OnEnable"); }
			return c;
		}

		public Component AddComponent(string type_name) { return AddComponent(Engine.FindType(type_name)); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

		public Component GetComponent(string type_name) { return components.FirstOrDefault(c => c.GetType().Name == type_name && !c.destroyed); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}

		void Collect(Type type, List<Component> found)
		{
			found.AddRange(components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
			foreach (Transform child in transform.children) child.gameObject.Collect(type, found);
		}

		public void SendMessage(string method) { SendMessage(method, null); }

		/// <summary>
		/// A method that no component has is skipped silently. Unity's SendMessage reports an error
		/// by default when nothing receives it.
		/// </summary>
		public void SendMessage(string method, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.CallMessage(c, method, value);
		}

		public static GameObject Find(string path)
		{
			if (path.StartsWith("/"))
			{
				string[] parts = path.Substring(1).Split('/');
				GameObject root = Engine.SceneObjects().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0]);
				Transform t = root ? root.transform : null;
				for (int i = 1; t != null && i < parts.Length; i++) t = t.Find(parts[i]);
				return t != null ? t.gameObject : null;
			}
			return Engine.SceneObjects().FirstOrDefault(g => g.active && g.name == path);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>A copy with its children and components; references inside the copied tree point at the copies.</summary>
		internal GameObject Clone(Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.layer = layer;
			copy.is_active = is_active;
			map[this] = copy;
			Transform t = copy.transform;
			t.local_position = transform.local_position;
			t.local_rotation = transform.local_rotation;
			map[transform] = t;
			if (parent != null) t.SetParent(parent);
			List<Component> made = new List<Component>();
			foreach (Component c in components.Skip(1))
			{
				// Copies field by field, so lists and arrays are shared with the original, where
				// Unity gives the copy its own copies of serialized fields.
				Component cc = c.CloneComponent();
				cc.game_object = copy;
				copy.components.Add(cc);
				map[c] = cc;
				made.Add(cc);
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(t, map);
			if (parent == null)
			{
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Value is Component cc) cc.Remap(map);
				// The copies join the scene without Awake or OnEnable, which Unity calls during
				// Instantiate.
				copy.SetPrefab(false);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject game_object;

		public GameObject gameObject { get { return game_object; } }
		public Transform transform { get { return game_object.transform; } }
		public override string name { get { return game_object != null ? game_object.name : base.name; } set { if (game_object != null) game_object.name = value; else base.name = value; } }

		public Animation animation { get { return game_object.animation; } }
		public Renderer renderer { get { return game_object.renderer; } }
		public Collider collider { get { return game_object.collider; } }
		public Rigidbody rigidbody { get { return game_object.rigidbody; } }
		public AudioSource audio { get { return game_object.audio; } }

		public Component GetComponent(Type type) { return game_object.GetComponent(type); }
		public Component GetComponent(string type_name) { return game_object.GetComponent(type_name); }
		public T GetComponent<T>() where T : Component { return game_object.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return game_object.GetComponentsInChildren(type); }
		public void SendMessage(string method) { game_object.SendMessage(method); }
		public void SendMessage(string method, object value) { game_object.SendMessage(method, value); }

		internal virtual Component CloneComponent()
		{
			Component c = (Component)MemberwiseClone();
			c.destroyed = false;
			return c;
		}

		/// <summary>Points fields that held objects of the copied tree at their copies.</summary>
		internal void Remap(Dictionary<object, object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					if (v != null && !(v is Transform && f.Name == "parent_transform") && map.TryGetValue(v, out object mapped)) f.SetValue(this, mapped);
				}
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// There is no scale: positions compose through parents by rotation and offset only, where
		/// Unity also applies each parent's scale.
		/// </summary>
		internal Vector3 local_position;
		internal Quaternion local_rotation = Quaternion.identity;
		internal Transform parent_transform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parent_transform; } set { SetParent(value); } }

		internal void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parent_transform != null) parent_transform.children.Remove(this);
			parent_transform = p;
			if (p != null) p.children.Add(this);
			position = pos;
			rotation = rot;
		}

		public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
		public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value; } }

		public Vector3 position
		{
			get { return parent_transform == null ? local_position : parent_transform.position + parent_transform.rotation * local_position; }
			set { local_position = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * (value - parent_transform.position); }
		}

		public Quaternion rotation
		{
			get { return parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation; }
			set { local_rotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
		}

		public Transform Find(string child_name)
		{
			Transform t = this;
			foreach (string part in child_name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: turning it on or off calls neither OnEnable nor OnDisable, which Unity
		/// calls when it changes.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
