/*
 * Page indicator: a background tiled once per page, with a marker moved over the current tile; max
 * 0 hides both.
 */
using UnityEngine;

public class LCSwipeStatus : MonoBehaviour {
	
	public Transform m_backImgae;
	public Renderer m_backImgaeR;
	public Transform m_currentPosition;
	
	public void Set(int page, int max) {
		if (max == 0) {
			m_backImgaeR.enabled = false;
			m_currentPosition.renderer.enabled = false;
			return;
		}
		
		m_backImgaeR.enabled = true;
		m_currentPosition.renderer.enabled = true;
		
		m_backImgae.localScale = new Vector3(max, 1, 1);
		m_backImgaeR.material.mainTextureScale = new Vector2(max, 1);
		// Tiles are 15.6 units apart and centered, so with max 3, pages 0, 1 and 2 put the marker
		// at -15.6, 0 and 15.6.
		m_currentPosition.localPosition = new Vector3(15.6f * page - 7.8f * (max - 1), m_backImgae.localPosition.y, -2f);
	}
}
