// Stand-in for Unity's engine (UnityEngine): the object model. Objects, game objects with their
// components and transforms, Unity's null rules for destroyed objects, and Instantiate, which
// clones a game object tree as Unity clones a prefab. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _name;
		internal bool destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		private static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object ? this == (Object)other : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// This takes effect at once, children and components included. Unity's Destroy waits until
		/// the end of the frame, so here the object already compares equal to null on the next
		/// line.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
				return;

			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.transform.parent = null;
				go.DestroyTree();
				return;
			}

			Component component = obj as Component;
			if (component != null)
			{
				component.gameObject.components.Remove(component);
				component.destroyed = true;
				EngineLoop.behaviours.Remove(component as MonoBehaviour);
				return;
			}

			obj.destroyed = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		/// <summary>
		/// Clones the whole tree of a game object (or of a component's game object) with every
		/// component. Public fields are copied; references to objects inside the tree point at
		/// their clones. Awake then runs on the clones, as after Unity's Instantiate.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneObjects(source, null, map);
			clone.name = source.name + "(Clone)";

			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}

			EngineLoop.AwakeTree(clone);
			return component != null ? map[component] : clone;
		}

		private static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.layer = source.layer;
			clone.SetActiveSilently(source.activeSelf);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			if (parent != null)
				clone.transform.parent = parent;

			map[source] = clone;
			map[source.transform] = clone.transform;

			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(copy);
				map[c] = copy;
			}

			foreach (Transform child in source.transform.children.ToList())
				CloneObjects(child.gameObject, clone.transform, map);

			return clone;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			Behaviour behaviour = from as Behaviour;
			if (behaviour != null)
				((Behaviour)to).enabled = behaviour.enabled;

			// Only public fields are copied, so private [SerializeField] fields keep their
			// defaults. A List or serializable class instance is shared with the original here,
			// where Unity would copy it.
			foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// Unity serializes no delegates and no read-only fields.
				if (field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType))
					continue;
				field.SetValue(to, Remap(field.GetValue(from), map));
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if ((object)obj != null)
				return map.ContainsKey(obj) ? map[obj] : obj;

			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}

			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool _active = true;

		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			EngineLoop.gameObjects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _active; }
		}

		public bool activeInHierarchy
		{
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// No OnEnable or OnDisable is sent here, unlike Unity. Activating only runs Awake on
			// components that have not had it.
			_active = value;
			if (value)
				EngineLoop.AwakeTree(this);
		}

		internal void SetActiveSilently(bool value)
		{
			_active = value;
		}

		/// <summary>
		/// Finds an active game object by name, as Unity's GameObject.Find.
		/// </summary>
		public static GameObject Find(string name)
		{
			// This matches the exact name only. Unity's Find also takes a path such as
			// "Parent/Child".
			return EngineLoop.gameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
				EngineLoop.behaviours.Add((MonoBehaviour)component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Awake runs at once on an active object, or when the object is first activated.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			if (activeInHierarchy)
				EngineLoop.AwakeTree(this);
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		private void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !_active)
				return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found, includeInactive);
		}

		/// <summary>
		/// Calls the named method, public or not, on every component of this object that has it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			// Nothing is logged when no component has the method, whereas Unity's default options
			// log an error.
			foreach (Component component in components.ToList())
				EngineLoop.Invoke(component, methodName, value);
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToList())
				child.gameObject.DestroyTree();
			foreach (Component component in components)
			{
				component.destroyed = true;
				EngineLoop.behaviours.Remove(component as MonoBehaviour);
			}
			components.Clear();
			destroyed = true;
			EngineLoop.gameObjects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
	}

	public sealed class Coroutine
	{
		internal readonly IEnumerator routine;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}
	}

	/// <summary>
	/// Awake when added (or first activated), Start before the first Update, Update every frame
	/// while enabled and active; coroutines advance one step a frame after the Updates.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// After this first step, the routine advances one step each frame whatever it yields,
			// so waits such as WaitForSeconds do not delay it as they do in Unity.
			Coroutine coroutine = new Coroutine(routine);
			// As in Unity, the routine runs at once up to its first yield.
			if (routine.MoveNext())
				coroutines.Add(coroutine);
			return coroutine;
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 localScale { get; set; }

		internal Transform()
		{
			localRotation = Quaternion.identity;
			localScale = Vector3.one;
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null)
					_parent.children.Remove(this);
				// Local position, rotation and scale stay as they were, whereas Unity's parent
				// setter keeps the world position instead.
				_parent = value;
				if (value != null)
				{
					value.children.Add(this);
					if (gameObject.activeInHierarchy)
						EngineLoop.AwakeTree(gameObject);
				}
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}
}
