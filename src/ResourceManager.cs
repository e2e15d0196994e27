using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads the game's assets by name over Resources:
/// tables  "Data/&lt;name&gt;" (TextAsset),
/// prefabs "Prefabs/&lt;folders&gt;/&lt;name&gt;" (GameObject),
/// textures "Textures/&lt;name&gt;",
/// audio   "Sound/&lt;AudioClipType&gt;/&lt;name&gt;".
/// The Find... methods and LoadAudioClip keep what they loaded until Clear.
/// </summary>
public static class ResourceManager
{
	static Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
	static Dictionary<string, GameObject> m_PrefabsByName;
	static Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
	static Dictionary<string, AudioClip> m_AudioClips = new Dictionary<string, AudioClip>();

	public static string LoadText(string name)
	{
		TextAsset asset = Resources.Load("Data/" + name, typeof(TextAsset)) as TextAsset;
		return asset.text;
	}

	/// <summary>
	/// The encrypted table holds the RC4StringEncoder bytes written as a string of binary digits by
	/// StringEncoder, as the encrypted save files do.
	/// </summary>
	public static string LoadEncryptedText(string name)
	{
		RC4StringEncoder encoder = new RC4StringEncoder();
		return encoder.DecryptString(StringEncoder.BinaryStringToByte(LoadText(name)));
	}

	/// <summary>
	/// A prefab by its name, wherever it sits under Prefabs/ (the units, deliverers and effects in
	/// the folders the animation viewer lists); a name with no prefab loads from Prefabs/ itself.
	/// </summary>
	public static GameObject LoadPrefab(string name)
	{
		GameObject prefab = null;
		if (m_PrefabsByName == null)
		{
			m_PrefabsByName = new Dictionary<string, GameObject>();
			foreach (GameObject found in Resources.LoadAll("Prefabs"))
			{
				m_PrefabsByName[found.name] = found;
			}
		}
		if (!m_PrefabsByName.TryGetValue(name, out prefab))
		{
			prefab = Resources.Load("Prefabs/" + name, typeof(GameObject)) as GameObject;
		}
		return prefab;
	}

	public static GameObject FindPrefabByName(string name)
	{
		GameObject prefab = null;
		if (!m_Prefabs.TryGetValue(name, out prefab))
		{
			prefab = LoadPrefab(name);
			m_Prefabs.Add(name, prefab);
		}
		return prefab;
	}

	public static GameObject CreateObjectByPrefabName(string name)
	{
		return Object.Instantiate(FindPrefabByName(name)) as GameObject;
	}

	public static Texture LoadTexture(string name)
	{
		return Resources.Load("Textures/" + name, typeof(Texture)) as Texture;
	}

	public static Texture FindTextureByName(string name)
	{
		Texture texture = null;
		if (!m_Textures.TryGetValue(name, out texture))
		{
			texture = LoadTexture(name);
			m_Textures.Add(name, texture);
		}
		return texture;
	}

	public static AudioClip LoadAudioClip(AudioClipType type, string name)
	{
		string path = "Sound/" + type.ToString() + "/" + name;
		AudioClip clip = null;
		if (!m_AudioClips.TryGetValue(path, out clip))
		{
			clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
			m_AudioClips.Add(path, clip);
		}
		return clip;
	}

	/// <summary>
	/// Forgets what the Find methods and LoadAudioClip kept (GameManager calls it before
	/// Resources.UnloadUnusedAssets when a battle starts).
	/// </summary>
	public static void Clear()
	{
		m_Prefabs.Clear();
		m_Textures.Clear();
		m_AudioClips.Clear();
	}
}
