// Stand-in for UnityEngine.Object: destroyed objects equal null, deferred Destroy, Instantiate of hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		internal string m_Name = "";

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_Destroyed;
			bool bNull = (object)b == null || b.m_Destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				PlayerLoop.s_PendingDestroy.Add(obj);
			}
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
			{
				PlayerLoop.DestroyNow(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			go.m_DontDestroyOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.s_SceneObjects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Clones a GameObject hierarchy (or the hierarchy of a component's object) as Unity's
		/// serialisation does: serialized fields are copied, references into the copied hierarchy
		/// point at the copies, and the copy wakes up in the scene.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneObject(source, null, map);
			// The copy is placed at the source's world position as in Unity, but keeps the
			// source's local rotation and scale; Unity gives it the source's world rotation, so
			// the two differ when the source has a rotated parent.
			root.transform.localPosition = source.transform.position;
			root.m_Name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyComponent((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			PlayerLoop.Wake(root);
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, true);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.m_Layer = source.m_Layer;
			go.m_Tag = source.m_Tag;
			Transform t = go.transform;
			t.m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(t);
			}
			t.m_LocalPosition = source.transform.m_LocalPosition;
			t.m_LocalScale = source.transform.m_LocalScale;
			t.m_LocalRotation = source.transform.m_LocalRotation;
			map[source] = go;
			map[source.transform] = t;
			foreach (Component c in source.m_Components)
			{
				if (!(c is Transform))
				{
					map[c] = go.Attach(c.GetType());
				}
			}
			foreach (Transform child in source.transform.m_Children)
			{
				CloneObject(child.gameObject, t, map);
			}
			return go;
		}

		static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				if (t == typeof(MonoBehaviour))
				{
					continue;
				}
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine)
					{
						object v = f.GetValue(from);
						Object o = v as Object;
						f.SetValue(to, o != null && map.ContainsKey(o) ? map[o] : v);
					}
					else if (IsSerialized(f))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), f.GetValue(to), map));
					}
				}
			}
		}

		// A field Unity serializes: public, not static or readonly.
		internal static bool IsSerialized(FieldInfo f)
		{
			// Unlike Unity, a private field marked [SerializeField] does not count here, while a
			// public field marked [NonSerialized] does.
			return f.IsPublic && !f.IsInitOnly;
		}

		// A class Unity serializes by value: the game's [Serializable] classes and the engine's data classes.
		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly
				&& (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine")
				&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		static object CopyValue(object v, object current, Dictionary<Object, Object> map)
		{
			// A null field of a [Serializable] class stays null in the copy here, whereas Unity's
			// serializer never keeps such a field null and gives it a new instance.
			if (v == null || v is string || v.GetType().IsValueType)
			{
				return v;
			}
			Object o = v as Object;
			if (o != null || v is Object)
			{
				return o != null && map.ContainsKey(o) ? map[o] : v;
			}
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array from = (Array)v;
				Array to = Array.CreateInstance(t.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++)
				{
					to.SetValue(CopyValue(from.GetValue(i), null, map), i);
				}
				return to;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList to = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
				{
					to.Add(CopyValue(item, null, map));
				}
				return to;
			}
			if (IsSerializableClass(t))
			{
				object to = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (IsSerialized(f))
					{
						f.SetValue(to, CopyValue(f.GetValue(v), f.GetValue(to), map));
					}
				}
				return to;
			}
			// Not serialized by Unity: the copy keeps what its constructor made.
			return current;
		}
	}
}
