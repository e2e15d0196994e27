/*
 * Drives a two-mesh health bar. UpdateHP clamps a health ratio into 0 to 1 and passes it to an
 * LCProgressBarC. Active toggles both renderers and ChangeBlack flips a shader flag. SetCristalBar
 * rewrites the UV v-coordinates of both meshes to select one of two texture bands, and Start
 * applies the band chosen by Is_Trans and then fills the bar.
 */
using UnityEngine;

public class HpBar : MonoBehaviour
{

	public GameObject m_Object;
	public LCProgressBarC m_HPbarP;
	public MeshFilter m_HPbar;
	public MeshFilter m_BackGround;

	public MeshRenderer m_HpBarRenderer;
	public MeshRenderer m_BGRenderer;

	private Vector2[] m_puvs = new Vector2[8];

	public bool Is_Trans = true;
	// Use this for initialization
	void Start()
	{
		SetCristalBar(Is_Trans);
		m_HPbarP.SetValue(1f);
	}
	
	public void UpdateHP (float perHP)
	{
		// Clamping happens here because SetProgressValue does not clamp: 1.3 shows a full bar and
		// -0.2 an empty one.
		if (perHP > 1) {
			m_HPbarP.SetValue(1);
		} else if (perHP < 0) {
			m_HPbarP.SetValue(0);
		} else {
			m_HPbarP.SetValue(perHP);
			}
	}

	public void ChangeBlack (bool isBlack)
	{
		int colorFlag = isBlack ? 0 : 1;
		m_HPbar.renderer.material.SetFloat("_Colored", colorFlag);
		m_BackGround.renderer.material.SetFloat("_Colored", colorFlag);
	}

	
	public void Active (bool isShow)
	{
		m_BGRenderer.enabled = isShow;
		m_HpBarRenderer.enabled = isShow;
	}

	public void SetCristalBar (bool isHPBar)
	{
		// UV indices 0 to 3 and 4 to 7 get separate v values. True puts the bar on v 0.5 to 0.75
		// and raises the background's upper indices to 0.75. False sets the bar's first four to
		// 0.25 and puts the background on 0.25 to 0.5. Both meshes need at least eight UVs.
		if (isHPBar) {
			for (int i = 0; i < m_puvs.Length; ++i) {
				m_puvs [i] = m_HPbar.mesh.uv [i];
				if (i < 4) {
					m_puvs [i].y = 0.75f;
				} else {
					m_puvs [i].y = 0.5f;
				}
			}
			m_HPbar.mesh.uv = m_puvs;
			for (int i = 0; i < m_puvs.Length; ++i) {
				m_puvs [i] = m_BackGround.mesh.uv [i];
				if (i >= 4) {
					m_puvs [i].y = 0.75f;
				}
			}
			m_BackGround.mesh.uv = m_puvs;
		} else {
			for (int i = 0; i < m_puvs.Length; ++i) {
				m_puvs [i] = m_HPbar.mesh.uv [i];
				if (i < 4) {
					m_puvs [i].y = 0.25f;
				} 
			}
			m_HPbar.mesh.uv = m_puvs;

				for (int i = 0; i < m_puvs.Length; ++i) {
				m_puvs [i] = m_BackGround.mesh.uv [i];
				if (i < 4) {
					m_puvs [i].y = 0.5f;
				} else {
					m_puvs [i].y = 0.25f;
				}
			}
			m_BackGround.mesh.uv = m_puvs;
		}

	
	}



}
