// Stand-in for UnityEngine.GameObject: an object in the scene holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool template;
		internal bool dontDestroyOnLoad;
		string tagName = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var type in components)
				AddComponent(type);
		}

		internal GameObject(string name, bool template)
		{
			this.name = name;
			this.template = template;
			var t = new Transform();
			t.owner = this;
			this.components.Add(t);
			if (!template)
				Engine.Register(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return tagName; }
			// Any string is accepted here, while Unity throws when the tag is not defined in the
			// project's tag list; FindGameObjectWithTag likewise returns null for an unknown tag
			// where Unity throws.
			set { tagName = value; }
		}

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		internal bool activeChain
		{
			get
			{
				var parent = transform.parent;
				return activeFlag && ((object)parent == null || parent.gameObject.activeChain);
			}
		}

		public bool activeInHierarchy
		{
			get { return !template && !destroyed && activeChain; }
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value)
				return;
			Engine.ChangeActive(this, () => activeFlag = value);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
				return transform.BecomeRect(componentType);
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var needed in require.Types)
					if ((object)needed != null && GetComponent(needed) == null)
						AddComponent(needed);
			if (componentType.Namespace != null && componentType.Namespace.StartsWith("UnityEngine.UI"))
				transform.BecomeRect(typeof(RectTransform));
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.owner = this;
			components.Add(component);
			if (!template)
				Engine.ComponentAdded(component);
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (var c in components)
				if (c.GetType().Name == type || c.GetType().FullName == type)
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T found)
					return found;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components)
				if (c is T found)
					list.Add(found);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (var go in Subtree())
				if (includeInactive || go.activeChain)
					foreach (var c in go.components)
						if (c is T found)
							list.Add(found);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			// Every parent is searched whether it is active or not, while Unity's
			// GetComponentInParent without includeInactive only returns components on active
			// GameObjects.
			for (var t = transform; (object)t != null; t = t.parent)
			{
				var found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		internal List<GameObject> Subtree()
		{
			var list = new List<GameObject>();
			Collect(list);
			return list;
		}

		void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (var child in transform.children)
				child.gameObject.Collect(list);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var path = name.TrimStart('/');
				var first = path.Split('/')[0];
				foreach (var root in GetRootObjects())
					if (root.name == first && root.activeInHierarchy)
					{
						var found = first.Length == path.Length ? root.transform : root.transform.Find(path.Substring(first.Length + 1));
						if ((object)found != null && found.gameObject.activeInHierarchy)
							return found.gameObject;
					}
				return null;
			}
			foreach (var go in Engine.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in Engine.objects)
				if (go.tagName == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var go in Engine.objects)
				if (go.tagName == tag && go.activeInHierarchy)
					list.Add(go);
			return list.ToArray();
		}

		public static GameObject[] GetRootObjects()
		{
			var list = new List<GameObject>();
			foreach (var go in Engine.objects)
				if ((object)go.transform.parent == null)
					list.Add(go);
			return list.ToArray();
		}
	}
}
