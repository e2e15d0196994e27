using UnityEngine;

public class ModelUtils
{
	/// <summary>
	/// Searches a model's hierarchy by name, recursively.
	/// Returns the first match, or null if none is found.
	/// </summary>
	public static GameObject FindBoneWithName(GameObject model, string name)
	{
		if (model == null)
		{
			return null;
		}
		
		Transform transform = model.transform;
		// Direct children are checked before any deeper level, so a direct child wins over a
		// deeper match of the same name.
		Transform searched = transform.FindChild(name);
		if (searched != null)
		{
			return searched.gameObject;
		}

		// The search then goes depth-first through each child in index order.
		for (int n = 0; n < transform.childCount; n++)
		{
			Transform child = transform.GetChild(n);
			GameObject result = FindBoneWithName(child.gameObject, name);
			if (result != null)
			{
				return result;
			}
		}

		return null;
	}
}
