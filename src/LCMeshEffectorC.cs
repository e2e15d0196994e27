/*
 * Animates a quad's UV rectangle with one coroutine per configured LCMeshEffect, optionally
 * starting them on Awake. Each run takes its start rectangle from the current mesh UVs or from the
 * effect data, and waits its delay. Then each frame it evaluates the velocity curve, lerps toward
 * the end rectangle, and writes four UVs for Move effects. When a run finishes, the listener
 * receives OnEffectEnd with the event ID. The coroutines are started by name, so StopEffect stops
 * all of them.
 */
using UnityEngine;
using System.Collections;
using System;

public class LCMeshEffectorC : MonoBehaviour {
	
	public LCMeshEffect[] m_EffectTypes;
	public bool m_PlayOnAwake;
	
	// [ HideInInspector Part ]
	[HideInInspector]
	public Transform m_Transfom;
	[HideInInspector]
	public MeshFilter m_MeshFilter    = null;
	
	void Awake() {
		if(m_Transfom == null)m_Transfom = transform;
		if(m_PlayOnAwake)StartEffectAll();
	}
	public void StartEffectAll() {
		
		for(int i = 0; i < m_EffectTypes.Length; i++) {
			StartEffect(i);
		}
	}
	public void StartEffect(int effectIndex) {
		if(effectIndex >= m_EffectTypes.Length || effectIndex < 0) {
			Debug.LogWarning("[ Error ] Effect range error.");
			return;
		}
		
		StartCoroutine("Co_Effect", effectIndex);
	}
	public void StopEffect() {
		StopCoroutine("Co_Effect");
	}
	
	IEnumerator Co_Effect(int effectIndex) {
		
		bool m_EffectStarted = false;
	
		LCMeshEffect effect = m_EffectTypes[effectIndex];
		float prograss = 0.0f;
		float step = 1.0f/effect.m_EffectTime;
		
		Rect lerpValule = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		
		Rect startValue = effect.m_StartValue;
		
		//Mesh Param 
		if(effect.m_UseStartValue)
		{
			Vector2[] uvs = m_MeshFilter.mesh.uv;
			// Expects the layout written below: uv[2] bottom-left, uv[3] bottom-right and uv[0]
			// top-left. A mesh with fewer than four UVs throws here.
			startValue = new Rect(uvs[2].x,uvs[2].y, uvs[3].x - uvs[2].x, uvs[0].y - uvs[2].y); 
		}
		
		// UV 좌표에 걸립니다. (Uv좌표 고정)
		effect.m_Velocity.postWrapMode = effect.m_LoopType;
		// These wrap modes are stored on the effect object itself. They let Loop and PingPong
		// repeat the curve as the progress value grows past 1.
		effect.m_Velocity.preWrapMode = effect.m_LoopType;
		m_EffectStarted = true;
		
		if(effect.m_EffectDelayTime != 0)
		{
			yield return new WaitForSeconds(effect.m_EffectDelayTime);
		}
		
		while(m_EffectStarted) {
			// Only Once and ClampForever end the loop. On its final frame Once shows the start
			// value and ClampForever the end value. Other modes run until StopEffect is called.
			if(prograss > 1) {
				// 루프 타입 
				if(effect.m_LoopType == WrapMode.Once)					// Once루프일 경우 
				{
					m_EffectStarted = false;
					prograss = 0.0f;
				}
				else if(effect.m_LoopType == WrapMode.ClampForever)   	// 반복이고 끝까지 가지 않을 경우 
				{
					m_EffectStarted = false;
					prograss = 1.0f;
				}
			}
			lerpValule = Lerp(startValue,effect.m_EndValue,effect.m_Velocity.Evaluate(prograss));
			
		    switch(effect.m_EffectType)
			{
				case MeshEffectType.Move:
					
					Vector2[] uvs = new Vector2[4];
					uvs[0] = new Vector2(lerpValule.x,lerpValule.y + lerpValule.height);
					uvs[1] = new Vector2(lerpValule.x + lerpValule.width,lerpValule.y + lerpValule.height);
					uvs[2] = new Vector2(lerpValule.x,lerpValule.y);
					uvs[3] = new Vector2(lerpValule.x + lerpValule.width,lerpValule.y);
					m_MeshFilter.mesh.uv = uvs;	
					
				break;
				default: break;
			}
			
			// The progress value advances by deltaTime divided by m_EffectTime, so a 2-second
			// effect at 60 fps passes 1 after about 120 frames.
			prograss += Time.deltaTime * step;
			yield return null;
		}
		
		//이벤트 리스너에게 OnEffectEnd가 호출됩니다. 
		if(effect.m_EventListener != null)
			effect.m_EventListener.SendMessage("OnEffectEnd", effect.m_EventID);   // 멤버변수로 객체 만들어지니까 Null value 오류 주의   일단 초기화도 해줌. 
	}
	/// <summary>
	/// A component-wise linear blend in which ratios outside 0 to 1 extrapolate. Start (0,0,1,1),
	/// end (1,1,2,2) and ratio 0.5 give (0.5,0.5,1.5,1.5).
	/// </summary>
	Rect Lerp(Rect start, Rect end, float ratio) {
		Rect lerpC = new Rect(
			start.x * (1.0f-ratio) + end.x * ratio,
			start.y * (1.0f-ratio) + end.y * ratio,
			start.width * (1.0f-ratio) + end.width*ratio,
			start.height * (1.0f-ratio) + end.height*ratio
		);
		return lerpC;
	}
}

[Serializable]
public class LCMeshEffect {
	
	public MeshEffectType		  m_EffectType;
	public WrapMode  m_LoopType;
	public float     m_EffectDelayTime          = 0.0f;
	public float 	 m_EffectTime				= 0.0f;  // 이펙트 출력시간  
	public AnimationCurve m_Velocity = new AnimationCurve();  // 확장시 Rect형을 사용 
	public Rect		 m_StartValue				= new Rect(0,0,1,1); // UV값 시작 
	public Rect 	 m_EndValue					= new Rect(1,1,2,2); 
	public MonoBehaviour    m_EventListener = null;  	// 이펙트의 끝을 알려준다. 
	public int		 m_EventID                  = 0;
	public bool      m_UseStartValue            = true;  //시작값을 UV값에서 가져옴. 
	
	public LCMeshEffect() {}
}
