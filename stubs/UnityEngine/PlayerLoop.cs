// Stand-in for the Unity player loop: frames, messages, coroutines, destroys, level loads, scenes and prefabs from recipes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<Object> s_PendingDestroy = new List<Object>();
		internal static string s_PendingLevel;
		internal static AsyncOperation s_PendingLoad;
		internal static bool s_QuitRequested;
		static float s_FixedTime;

		// Set by the start: builds the named scene once the old one is gone.
		public static Action<string> LoadScene;

		public static bool HasQuit { get; private set; }

		/// <summary>
		/// One frame at the fixed step 1/targetFrameRate (30 by default): Start, fixed steps, Update,
		/// coroutines, LateUpdate, OnGUI, end of frame, destroys, a pending level load, input reset.
		/// </summary>
		public static void Step()
		{
			float step = 1f / (Application.m_TargetFrameRate > 0 ? Application.m_TargetFrameRate : 30);
			Time.m_DeltaTime = step * Time.m_TimeScale;
			Time.m_Time += Time.m_DeltaTime;
			Time.m_RealTime += step;
			RunStarts();
			s_FixedTime += Time.m_DeltaTime;
			while (s_FixedTime >= Time.fixedDeltaTime)
			{
				s_FixedTime -= Time.fixedDeltaTime;
				Resume(0);
			}
			Send("Update");
			Resume(1);
			Send("LateUpdate");
			GUI.m_Drawn.Clear();
			Send("OnGUI");
			Resume(2);
			while (s_PendingDestroy.Count > 0)
			{
				Object[] pending = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object obj in pending)
				{
					DestroyNow(obj);
				}
			}
			if (s_PendingLevel != null)
			{
				Load();
			}
			Input.EndFrame();
			// Counted at the end: what the start does between two frames belongs to the next one.
			Time.m_FrameCount++;
			if (s_QuitRequested)
			{
				Quit();
			}
		}

		// The level load at the end of the frame: all but the DontDestroyOnLoad roots go.
		static void Load()
		{
			string level = s_PendingLevel;
			AsyncOperation operation = s_PendingLoad;
			s_PendingLevel = null;
			s_PendingLoad = null;
			foreach (GameObject go in GameObject.s_SceneObjects.ToArray())
			{
				if (go.transform.m_Parent == null && !go.m_DontDestroyOnLoad)
				{
					DestroyNow(go);
				}
			}
			LoadScene(level);
			if (operation != null)
			{
				operation.m_IsDone = true;
			}
		}

		// Unity's quit: OnApplicationQuit to every script, then the preferences are written.
		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.m_Awoken)
				{
					b.Call("OnApplicationQuit");
				}
			}
			PlayerPrefs.Save();
			HasQuit = true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.s_SceneObjects.ToArray())
			{
				foreach (Component c in go.m_Components)
				{
					if (c is MonoBehaviour)
					{
						list.Add((MonoBehaviour)c);
					}
				}
			}
			return list;
		}

		// Start runs before the first Update of an enabled script; one made during Update starts next frame.
		static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.m_On && !b.m_Started && !b.m_Destroyed)
				{
					b.m_Started = true;
					b.Call("Start");
				}
			}
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.m_On && b.m_Started && !b.m_Destroyed)
				{
					b.Call(message);
				}
			}
		}

		/// <summary>
		/// Brings the scripts of the object and its children up to date with its activity:
		/// Awake on first activation, then OnEnable or OnDisable; a deactivated object's coroutines stop.
		/// </summary>
		public static void Wake(GameObject go)
		{
			if (!go.m_InScene || go.m_Destroyed)
			{
				return;
			}
			List<Component> list = new List<Component>();
			go.CollectAll(list);
			foreach (Component c in list)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_Destroyed)
				{
					continue;
				}
				if (!b.m_Awoken && b.gameObject.activeInHierarchy)
				{
					b.m_Awoken = true;
					b.Call("Awake");
				}
				bool active = b.gameObject.activeInHierarchy;
				bool on = active && b.m_Enabled && b.m_Awoken && !b.m_Destroyed;
				if (on != b.m_On)
				{
					b.m_On = on;
					b.Call(on ? "OnEnable" : "OnDisable");
				}
				if (!active)
				{
					StopCoroutines(b);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			List<Component> list = new List<Component>();
			if (go != null)
			{
				go.CollectAll(list);
			}
			else if (obj is Component)
			{
				list.Add((Component)obj);
			}
			foreach (Component c in list)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.m_On)
				{
					b.m_On = false;
					b.Call("OnDisable");
				}
			}
			foreach (Component c in list)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.m_Awoken)
				{
					b.Call("OnDestroy");
				}
			}
			foreach (Component c in list)
			{
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
				if (c is MonoBehaviour)
				{
					StopCoroutines((MonoBehaviour)c);
				}
				if (c is Transform)
				{
					c.gameObject.m_Destroyed = true;
					GameObject.s_SceneObjects.Remove(c.gameObject);
				}
			}
			if (go != null && go.transform.m_Parent != null)
			{
				go.transform.m_Parent.m_Children.Remove(go.transform);
			}
			obj.m_Destroyed = true;
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Name = name;
			co.m_Routine = routine;
			s_Coroutines.Add(co);
			Run(co);
			return co;
		}

		static void Run(Coroutine co)
		{
			try
			{
				if (!co.m_Routine.MoveNext())
				{
					co.m_Done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				co.m_Done = true;
				return;
			}
			co.m_Wait = co.m_Routine.Current;
			co.m_WaitFrame = Time.m_FrameCount;
			if (co.m_Wait is WaitForSeconds)
			{
				co.m_WaitUntil = Time.m_Time + ((WaitForSeconds)co.m_Wait).m_Seconds;
			}
		}

		// Phase 0: after a fixed step; 1: after Update; 2: at the end of the frame.
		static void Resume(int phase)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && Ready(co, phase))
				{
					Run(co);
				}
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		static bool Ready(Coroutine co, int phase)
		{
			object wait = co.m_Wait;
			if (wait is WaitForFixedUpdate)
			{
				return phase == 0;
			}
			if (wait is WaitForEndOfFrame)
			{
				return phase == 2;
			}
			if (phase != 1)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.m_Time >= co.m_WaitUntil;
			}
			if (wait is Coroutine)
			{
				return ((Coroutine)wait).m_Done;
			}
			if (wait is AsyncOperation)
			{
				return ((AsyncOperation)wait).isDone;
			}
			if (wait is WWW)
			{
				return ((WWW)wait).isDone;
			}
			return Time.m_FrameCount > co.m_WaitFrame;
		}

		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (co.m_Owner == (object)owner)
				{
					co.m_Done = true;
				}
			}
		}

		// ---- Scene objects and prefabs from recipes ----

		/// <summary>
		/// Builds objects from recipe lines "Root/Child/Path: CompA CompB field[N] field=None" (a token
		/// field[N] gives that array field N entries, field=None leaves that reference unset as the
		/// prefab left it, rotation=X,Y,Z turns the object, position=X,Y,Z places it), then fills the other null serialized fields as Unity's deserialisation would. Nothing is woken: a scene's roots go to Wake, a prefab
		/// (inScene false) stays a template for Instantiate. Last, a token path=value sets what the
		/// Inspector set: path is a field or field[i].sub (nested as needed); value is a number, true
		/// or false, an enum member's name, X,Y for a Vector2, for a component field the class of the component on
		/// the object or the nearest one above it (e.g. m_EffectTypes[0].m_EventListener=ResultGUIListener), for a
		/// GameObject field the name of the object or of one above it.
		/// </summary>
		public static List<GameObject> Build(IEnumerable<string> lines, bool inScene)
		{
			List<GameObject> roots = new List<GameObject>();
			List<Component> built = new List<Component>();
			List<KeyValuePair<GameObject, string>> sizes = new List<KeyValuePair<GameObject, string>>();
			List<KeyValuePair<GameObject, string>> unset = new List<KeyValuePair<GameObject, string>>();
			List<KeyValuePair<GameObject, string>> values = new List<KeyValuePair<GameObject, string>>();
			foreach (string line in lines)
			{
				int colon = line.IndexOf(':');
				string path = colon < 0 ? line.Trim() : line.Substring(0, colon).Trim();
				if (path.Length == 0)
				{
					continue;
				}
				GameObject go = Path(roots, path, inScene);
				string[] tokens = colon < 0 ? new string[0] : line.Substring(colon + 1).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string token in tokens)
				{
					Type type = typeof(Object).Assembly.GetType(token) ?? typeof(Object).Assembly.GetType("UnityEngine." + token);
					if (token.EndsWith("]"))
					{
						sizes.Add(new KeyValuePair<GameObject, string>(go, token));
					}
					else if (token.EndsWith("=None"))
					{
						unset.Add(new KeyValuePair<GameObject, string>(go, token.Substring(0, token.Length - 5)));
					}
					else if (token.StartsWith("rotation="))
					{
						string[] euler = token.Substring(9).Split(',');
						go.transform.m_LocalRotation = Quaternion.Euler(new Vector3(float.Parse(euler[0], CultureInfo.InvariantCulture), float.Parse(euler[1], CultureInfo.InvariantCulture), float.Parse(euler[2], CultureInfo.InvariantCulture)));
					}
					else if (token.StartsWith("position="))
					{
						string[] at = token.Substring(9).Split(',');
						go.transform.m_LocalPosition = new Vector3(float.Parse(at[0], CultureInfo.InvariantCulture), float.Parse(at[1], CultureInfo.InvariantCulture), float.Parse(at[2], CultureInfo.InvariantCulture));
					}
					else if (token.Contains("="))
					{
						values.Add(new KeyValuePair<GameObject, string>(go, token));
						unset.Add(new KeyValuePair<GameObject, string>(go, token.Substring(0, token.IndexOf('='))));
					}
					else if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogWarning("No component class " + token + ": left out of " + path);
					}
					else
					{
						built.Add(go.Attach(type));
					}
				}
			}
			foreach (KeyValuePair<GameObject, string> size in sizes)
			{
				string[] parts = size.Value.Split('[', ']');
				foreach (Component c in size.Key.m_Components)
				{
					FieldInfo f = c.GetType().GetField(parts[0]);
					if (f != null && f.FieldType.IsArray)
					{
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), int.Parse(parts[1])));
					}
				}
			}
			List<Component> listed = new List<Component>(built);
			for (int i = 0; i < built.Count; i++)
			{
				Fill(built[i], listed, built, unset);
			}
			foreach (KeyValuePair<GameObject, string> value in values)
			{
				Set(value.Key, value.Value);
			}
			return roots;
		}

		// A token path=value on the components of the object that have the path.
		static void Set(GameObject go, string token)
		{
			int equals = token.IndexOf('=');
			string[] steps = token.Substring(0, equals).Split('.');
			string text = token.Substring(equals + 1);
			foreach (Component c in go.m_Components)
			{
				object target = c;
				for (int i = 0; i < steps.Length - 1 && target != null; i++)
				{
					string[] parts = steps[i].Split('[', ']');
					FieldInfo step = target.GetType().GetField(parts[0]);
					target = step == null ? null : step.GetValue(target);
					if (target != null && parts.Length > 1)
					{
						target = ((Array)target).GetValue(int.Parse(parts[1]));
					}
				}
				FieldInfo f = target == null ? null : target.GetType().GetField(steps[steps.Length - 1]);
				if (f == null)
				{
					continue;
				}
				if (typeof(Component).IsAssignableFrom(f.FieldType))
				{
					Type type = typeof(Object).Assembly.GetType(text) ?? typeof(Object).Assembly.GetType("UnityEngine." + text);
					Component found = null;
					for (Transform above = go.transform; above != null && found == null; above = above.m_Parent)
					{
						found = above.GetComponent(type);
					}
					f.SetValue(target, found);
				}
				else if (f.FieldType == typeof(GameObject))
				{
					Transform above = go.transform;
					while (above != null && above.name != text)
					{
						above = above.m_Parent;
					}
					f.SetValue(target, above == null ? null : above.gameObject);
				}
				else if (f.FieldType == typeof(Vector2))
				{
					string[] xy = text.Split(',');
					f.SetValue(target, new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
				}
				else
				{
					f.SetValue(target, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, text) : Convert.ChangeType(text, f.FieldType, CultureInfo.InvariantCulture));
				}
			}
		}

		static GameObject Path(List<GameObject> roots, string path, bool inScene)
		{
			string[] names = path.Split('/');
			GameObject go = roots.Find(r => r.name == names[0]);
			if (go == null)
			{
				go = new GameObject(names[0], inScene);
				roots.Add(go);
			}
			for (int i = 1; i < names.Length; i++)
			{
				Transform child = go.transform.FindChild(names[i]);
				go = child != null ? child.gameObject : NewChild(go, names[i]);
			}
			return go;
		}

		static GameObject NewChild(GameObject owner, string name)
		{
			GameObject child = new GameObject(name, owner.m_InScene);
			child.transform.m_Parent = owner.transform;
			owner.transform.m_Children.Add(child.transform);
			return child;
		}

		// The game's public fields (hidden ones too: Unity serializes them, and editor code may set them).
		static void Fill(Component c, List<Component> listed, List<Component> built, List<KeyValuePair<GameObject, string>> unset)
		{
			// A mesh filter's mesh and a renderer's material are missing art: blank placeholders, the
			// mesh a grid of four rows of four vertices (the bars index the first two rows, the tutorial's
			// range mesh the inner corners 5, 6, 9 and 10).
			if (c is MeshFilter && ((MeshFilter)c).sharedMesh == null)
			{
				((MeshFilter)c).sharedMesh = new Mesh { vertices = new Vector3[16], uv = new Vector2[16] };
			}
			if (c is Renderer && ((Renderer)c).sharedMaterial == null)
			{
				((Renderer)c).sharedMaterial = new Material((Shader)null);
			}
			for (Type t = c.GetType(); t.Namespace != "UnityEngine"; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					// A hidden Transform was never wired in the editor: the code's own Awake takes its transform.
					if (!Object.IsSerialized(f) || unset.Exists(u => ReferenceEquals(u.Key, c.gameObject) && u.Value == f.Name)
						|| (f.FieldType == typeof(Transform) && f.IsDefined(typeof(HideInInspector), false)))
					{
						continue;
					}
					object value = f.GetValue(c);
					if (f.FieldType.IsArray)
					{
						Array array = (Array)value ?? Array.CreateInstance(f.FieldType.GetElementType(), 0);
						for (int i = 0; i < array.Length; i++)
						{
							if (array.GetValue(i) == null)
							{
								array.SetValue(Make(f.FieldType.GetElementType(), c.gameObject, f.Name + i, listed, built), i);
							}
						}
						f.SetValue(c, array);
					}
					else if (value == null)
					{
						f.SetValue(c, Make(f.FieldType, c.gameObject, f.Name, listed, built));
					}
				}
			}
		}

		/// <summary>
		/// What Unity would have deserialised into an unset field of that type:
		/// - a child of the owner named after the field (a recipe line "Owner/m_Field: ..."), with the component;
		/// - else for a game component the one on the owner or above it, else one that a recipe line
		///   names (not a field's child); for an engine component the owner's own; for a Transform
		///   called m_Transform the owner's (the widgets' convention, see LCTableViewController.cs:150);
		/// - else a new child named after the field. A new game component comes with a MeshRenderer
		///   and a BoxCollider (the wired objects are widgets and models, reached through .renderer
		///   and .collider), a TextMesh with the MeshRenderer Unity adds with it; made components are
		///   filled in turn. Other engine objects are blank ones.
		/// </summary>
		static object Make(Type t, GameObject owner, string name, List<Component> listed, List<Component> built)
		{
			if (t == typeof(string))
			{
				return "";
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(t);
			}
			if (Object.IsSerializableClass(t))
			{
				return Activator.CreateInstance(t, true);
			}
			if (!typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
			{
				return null;
			}
			if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
			{
				Object asset = (Object)Activator.CreateInstance(t, true);
				asset.m_Name = name;
				return asset;
			}
			bool game = t.Namespace != "UnityEngine";
			Transform named = owner.transform.FindChild(name);
			if (named == null && t == typeof(Transform) && name == "m_Transform")
			{
				return owner.transform;
			}
			if (named == null && t != typeof(Transform) && t != typeof(GameObject))
			{
				Component found = null;
				for (Transform above = owner.transform; above != null && found == null; above = game ? above.m_Parent : null)
				{
					found = above.GetComponent(t);
				}
				if (found == null && game)
				{
					found = listed.Find(c => t.IsInstanceOfType(c) && !c.name.StartsWith("m_"));
				}
				if (found != null)
				{
					return found;
				}
			}
			GameObject child = named != null ? named.gameObject : NewChild(owner, name);
			if (t == typeof(GameObject))
			{
				return child;
			}
			if (t == typeof(Transform))
			{
				return child.transform;
			}
			Component made = child.GetComponent(t);
			if (made == null)
			{
				made = child.Attach(t);
				built.Add(made);
				if (named == null && (game || t == typeof(TextMesh)))
				{
					built.Add(child.Attach(typeof(MeshRenderer)));
				}
				if (named == null && game)
				{
					child.Attach(typeof(BoxCollider));
				}
			}
			return made;
		}
	}
}
