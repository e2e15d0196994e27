// Stand-in for UnityEngine.RaycastHit (what a ray hit).
namespace UnityEngine
{
	public struct RaycastHit
	{
		Collider m_Collider;

		internal RaycastHit(Collider collider)
		{
			m_Collider = collider;
		}

		public Transform transform
		{
			get { return m_Collider != null ? m_Collider.transform : null; }
		}
	}
}
