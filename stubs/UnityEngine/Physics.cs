// Stand-in for UnityEngine.Physics (ray picking against enabled BoxColliders).
namespace UnityEngine
{
	public static class Physics
	{
		// Every layer but "Ignore Raycast" (2), as Unity's default mask.
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = distance;
			bool found = false;
			foreach (Object item in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				BoxCollider box = (BoxCollider)item;
				if (!box.enabled || !box.gameObject.activeInHierarchy || ((1 << box.gameObject.layer) & layerMask) == 0)
				{
					continue;
				}
				float enter;
				if (Intersect(ray, box, out enter) && enter <= nearest)
				{
					nearest = enter;
					hitInfo = new RaycastHit(box);
					found = true;
				}
			}
			return found;
		}

		// Slab test against the box: center and size scaled by the lossy scale, around the world
		// position, the ray turned into the box's rotation. A ray that starts inside the box does
		// not hit it, as in Unity.
		static bool Intersect(Ray ray, BoxCollider box, out float enter)
		{
			Vector3 scale = box.transform.lossyScale;
			Vector3 center = box.center;
			center.Scale(scale);
			Vector3 size = box.size;
			size.Scale(scale);
			Quaternion turn = box.transform.rotation.Inverse;
			Vector3 rayOrigin = turn.Turn(ray.origin - box.transform.position);
			Vector3 rayDirection = turn.Turn(ray.direction);
			enter = -Mathf.Infinity;
			float exit = Mathf.Infinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float origin = rayOrigin[axis];
				float direction = rayDirection[axis];
				float half = Mathf.Abs(size[axis]) * 0.5f;
				float min = center[axis] - half;
				float max = center[axis] + half;
				if (direction == 0f)
				{
					if (origin < min || origin > max)
					{
						return false;
					}
					continue;
				}
				float t0 = (min - origin) / direction;
				float t1 = (max - origin) / direction;
				if (t0 > t1)
				{
					float swap = t0;
					t0 = t1;
					t1 = swap;
				}
				enter = Mathf.Max(enter, t0);
				exit = Mathf.Min(exit, t1);
			}
			return enter >= 0f && enter <= exit;
		}
	}
}
