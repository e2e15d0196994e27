using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Holds a scroll view and a file list that nothing here fills yet.
/// </summary>
public class ReplayList : MonoBehaviour {
		
	public GUITouchScroll m_TouchScroll;
	
	// 모든 리플레이 파일명 리스트
	private List<string> m_FileList;
	
	private void Start () 
	{
		
		
	}
	// Update is called once per frame
	private void Update () 
	{
		
	}
}
