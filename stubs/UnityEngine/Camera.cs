// Stand-in for UnityEngine.Camera (orthographic camera looking along +z from its transform position).
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		const float NearClipPlane = 0.3f;

		// The game's cameras show its 960x640 design size: half the height is 320 units.
		float m_OrthographicSize = 320f;

		public Color backgroundColor { get; set; }

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		// The enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object item in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera camera = (Camera)item;
					if (!camera.enabled || !camera.gameObject.activeInHierarchy)
					{
						continue;
					}
					if (camera.gameObject.tag == "MainCamera")
					{
						return camera;
					}
					if (first == null)
					{
						first = camera;
					}
				}
				return first;
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		float UnitsPerPixel
		{
			get { return m_OrthographicSize * 2f / Screen.height; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(
				(position.x - eye.x) / UnitsPerPixel + Screen.width * 0.5f,
				(position.y - eye.y) / UnitsPerPixel + Screen.height * 0.5f,
				position.z - eye.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(
				eye.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel,
				eye.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel,
				eye.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			position.z = NearClipPlane;
			return new Ray(ScreenToWorldPoint(position), Vector3.forward);
		}
	}
}
