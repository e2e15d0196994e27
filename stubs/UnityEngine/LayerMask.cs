// Stand-in for UnityEngine.LayerMask (layer names of the project settings).
namespace UnityEngine
{
	public struct LayerMask
	{
		// User layers start at 8 in Unity; these are the layer names the code asks for.
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "PC": return 8;
				case "Enemy": return 9;
				case "FarPlane": return 10;
				case "Ground": return 11;
				default: return -1;
			}
		}
	}
}
