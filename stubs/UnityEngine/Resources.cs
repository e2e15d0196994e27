// Stand-in for UnityEngine.Resources: loads from the Resources folder beside the program.
// <path>.prefab is a prefab recipe (line 1: the root's components; further lines "Child/Path: Comps"),
// <path>.xml/.txt/.bytes a TextAsset; any other path gives a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// Unity hands out the same asset object for a path each time.
		static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		static string Folder
		{
			get { return System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		// Untyped loads of missing files: what the folder holds.
		public static Object Load(string path)
		{
			Type type = typeof(GameObject);
			if (path.StartsWith("Textures/"))
			{
				type = typeof(Texture2D);
			}
			else if (path.StartsWith("Sound/"))
			{
				type = typeof(AudioClip);
			}
			return Load(path, type);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = System.IO.Path.Combine(Folder, path);
			string key = path + "|" + systemTypeInstance.Name;
			Object asset;
			if (s_Loaded.TryGetValue(key, out asset))
			{
				return asset;
			}
			if (File.Exists(file + ".prefab") && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
			{
				asset = LoadPrefab(file + ".prefab");
			}
			else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && TextFile(file) != null)
			{
				TextAsset text = new TextAsset();
				text.m_Bytes = File.ReadAllBytes(TextFile(file));
				asset = text;
			}
			else if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
			{
				asset = new GameObject("", false);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
			}
			asset.name = System.IO.Path.GetFileName(path);
			s_Loaded[key] = asset;
			return asset;
		}

		// The prefabs in that folder and the folders below it, by path.
		public static Object[] LoadAll(string path)
		{
			List<Object> found = new List<Object>();
			string folder = System.IO.Path.Combine(Folder, path);
			if (Directory.Exists(folder))
			{
				string[] files = Directory.GetFiles(folder, "*.prefab", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					string name = System.IO.Path.ChangeExtension(System.IO.Path.GetRelativePath(Folder, file), null);
					found.Add(Load(name.Replace('\\', '/'), typeof(GameObject)));
				}
			}
			return found.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation operation = new AsyncOperation();
			operation.m_IsDone = true;
			return operation;
		}

		static string TextFile(string file)
		{
			foreach (string extension in new string[] { ".xml", ".txt", ".bytes" })
			{
				if (File.Exists(file + extension))
				{
					return file + extension;
				}
			}
			return null;
		}

		// A template outside the scene: Instantiate makes the living copies.
		static GameObject LoadPrefab(string file)
		{
			string[] lines = File.ReadAllLines(file);
			string root = System.IO.Path.GetFileNameWithoutExtension(file);
			List<string> recipe = new List<string>();
			for (int i = 0; i < lines.Length; i++)
			{
				if (i > 0 && lines[i].Trim().Length == 0)
				{
					continue;
				}
				recipe.Add(i == 0 ? root + ": " + lines[i] : root + "/" + lines[i]);
			}
			if (recipe.Count == 0)
			{
				recipe.Add(root);
			}
			return PlayerLoop.Build(recipe, false)[0];
		}
	}
}
