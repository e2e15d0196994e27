// Stand-in for UnityEngine.GameObject: components, activity (Unity 3 and 4 API), layer and tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every GameObject of the running scene (prefab templates are not in it), in creation order.
		internal static List<GameObject> s_SceneObjects = new List<GameObject>();

		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_InScene;
		internal bool m_DontDestroyOnLoad;
		internal int m_Layer;
		internal string m_Tag = "Untagged";
		Transform m_Transform;

		public GameObject() : this("New Game Object", true)
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			m_Name = name;
			m_InScene = inScene;
			m_Transform = (Transform)Attach(typeof(Transform));
			if (inScene)
			{
				s_SceneObjects.Add(this);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer
		{
			get { return m_Layer; }
			// Any int is stored in this stub; Unity keeps a layer only in the range 0 to 31.
			set { m_Layer = value; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is taken in this stub; Unity throws for a tag that is not defined in the
			// project.
			set { m_Tag = value; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.gameObject.m_ActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		// Unity 3 API kept by Unity 4: the getter answers activeInHierarchy, the setter is SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			m_ActiveSelf = value;
			PlayerLoop.Wake(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetFlagRecursively(m_Transform, state);
			PlayerLoop.Wake(this);
		}

		static void SetFlagRecursively(Transform t, bool state)
		{
			t.gameObject.m_ActiveSelf = state;
			foreach (Transform child in t.m_Children)
			{
				SetFlagRecursively(child, state);
			}
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), found, true);
			return found.Count > 0 ? (T)found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), found, false);
			T[] result = new T[found.Count];
			for (int i = 0; i < found.Count; i++)
			{
				result[i] = (T)found[i];
			}
			return result;
		}

		// Depth first, the object itself included, inactive objects skipped.
		internal void CollectInChildren(Type type, List<Component> found, bool firstOnly)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					found.Add(c);
					if (firstOnly)
					{
						return;
					}
				}
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				child.gameObject.CollectInChildren(type, found, firstOnly);
				if (firstOnly && found.Count > 0)
				{
					return;
				}
			}
		}

		// Every component of the object and its children, depth first.
		internal void CollectAll(List<Component> list)
		{
			list.AddRange(m_Components);
			foreach (Transform child in m_Transform.m_Children)
			{
				child.gameObject.CollectAll(list);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = Attach(componentType);
			PlayerLoop.Wake(this);
			return c;
		}

		// Creates and attaches a component without sending it any message.
		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}
	}
}
