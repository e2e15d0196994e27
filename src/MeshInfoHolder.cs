using UnityEngine;

/// <summary>
/// An object from which to find head, chest, material, animation and animation event handler of a model.
/// </summary>
public class MeshInfoHolder : MonoBehaviour
{
	/// <summary>
	/// Material used by the object.
	/// </summary>
	public Material m_Material;

	/// <summary>
	/// An event handler for character's sound and effect events
	/// </summary>
	public AnimationEventManager m_AnimationEventManager;

	/// <summary>
	/// A reference to overhead bone. (Mostly in Human characters)
	/// </summary>
	public GameObject m_Head;
	
	/// <summary>
	/// A reference to chest bone/ (Mostly in Human characters)
	/// </summary>
	public GameObject m_Chest;
	
	/// <summary>
	/// A reference to the character's Animation component.
	/// </summary>
	public Animation m_Animation;

	/// <summary>
	/// Name prefixes decide which characters get a private material and which get head and chest
	/// bones.
	/// </summary>
	private void Awake()
	{
		bool isCydloid = gameObject.name.StartsWith("CYCLOID") == true;
		bool isSummonee = gameObject.name.StartsWith("SUMMONEE") == true;
		bool isPC = gameObject.name.StartsWith("PC_") == true;

		if (isPC)
		{
			// The first renderer's material is cloned and shared by all renderers. Edits to
			// m_Material then change this character only, not others built from the same prefab.
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            
			if( renderers.Length > 0 )
			{
				m_Material = new Material(renderers[0].sharedMaterial);
				foreach(Renderer r in renderers)
				{
					r.sharedMaterial = m_Material;
				}
			}
		}

		// These overwrite inspector values with components on this object, or null if absent.
		m_Animation = gameObject.GetComponent<Animation>();
		m_AnimationEventManager = gameObject.GetComponent<AnimationEventManager>();

		// Other objects keep whatever head and chest references were assigned in the inspector.
		if (isCydloid || isSummonee || isPC)
		{
			m_Head = ModelUtils.FindBoneWithName(gameObject, "Overhead");
			m_Chest = ModelUtils.FindBoneWithName(gameObject, "Center");
		}
	}
}
