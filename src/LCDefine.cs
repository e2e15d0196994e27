/*
 * Holds asset folder paths and Transform extension methods. These show or hide renderers and
 * colliders, and load a material, texture or mesh from Resources under one shared name.
 */
using UnityEngine;

public static class LCDefine {   //정적 변수 정의
	
	public static string MESH_SAVE_PATH = "Assets/Resources/Meshes/";						// 매쉬 저장경로 
	public static string MATERIAL_SAVE_PATH = "Assets/Resources/Materials/";		// 메터리얼 저장경로 
	public static string TEXTURE_SAVE_PATH = "Assets/Resources/Textures/";			// 텍스쳐 저장경로 
	public static  string PREFAB_SAVE_PATH = "Assets/Resources/Prefabs/";			// 프리팹 저장경로 
	public static  string ANIM_SAVE_PATH = "Assets/Resources/Animations";			// 에니매이션 저장경로 
	public static  string CLASS_SAVE_PATH = "Assets/Resources/Class/";			// 클래스 저장경로 
	
	public static void Show(this Transform t, bool showT_hideF) {
		Renderer render = t.renderer;
		Collider collider = t.collider;
		if(render != null)render.enabled = showT_hideF;
		if(collider != null)collider.enabled = showT_hideF;
		// Iterating a Transform visits only its direct children, so deeper descendants keep their
		// current state.
		foreach(Transform child in t) {
			render = child.renderer;
			collider = child.collider;
			if(render != null)render.enabled = showT_hideF;
			if(collider != null)collider.enabled = showT_hideF;
		}
	}
	public static void SetTexture(this Transform t, Texture texture) {
		Renderer render = t.renderer;
		if(render == null)return;
		render.material.mainTexture = texture;
	}
	
	public static void SetTextureEX(this Transform t, string textureName) {
		Renderer render = t.renderer;
		if(render == null)return;
		string[] subPath = LCDefine.MATERIAL_SAVE_PATH.Split('/');
		
		// Splitting "Assets/Resources/Materials/" on '/' gives Assets, Resources, Materials and an
		// empty entry. Index 2 is the folder under Resources, giving the path Materials/name.
		Material material = (Resources.Load(subPath[2] + "/" +textureName, typeof(Material))) as Material;
		// Without a material, only the main texture of the renderer's current material is
		// replaced, loaded from Textures/name.
		if(material == null) {
			Debug.LogWarning("[ Warning ] Please Create Material.");
			subPath = LCDefine.TEXTURE_SAVE_PATH.Split('/');
			render.material.mainTexture = Resources.Load(subPath[2] + "/" +textureName, typeof(Texture)) as Texture;
		}else {
			render.material = material;
		}
	}
	public static void SetTextureWithMesh(this Transform t, string textureName) {
		
		// The material or texture is applied even if the mesh load below fails.
		SetTextureEX(t, textureName);
		MeshFilter filter = t.GetComponent<MeshFilter>();
		if(filter == null) {
			Debug.LogWarning("[ Warning ] MeshFilter is Null");
			return;
		}
		string[] subPath = LCDefine.MESH_SAVE_PATH.Split('/');
		Mesh mesh = (Resources.Load(subPath[2] + "/" +textureName, typeof(Mesh))) as Mesh;
		if(mesh == null) {
			Debug.LogWarning("[ Warning ] Mesh is Null");
			return;
		}
		filter.mesh = mesh;
	}
	
}

/// <summary>
/// Pairs a MeshRenderer with an enabled flag.
/// </summary>
internal struct RenderState {
	public MeshRenderer renderer;
	public bool enabled;
	
	public RenderState(MeshRenderer _renderer, bool _enabled) {
		renderer = _renderer;
		enabled = _enabled;
	}
}
