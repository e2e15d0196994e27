/*
 * Displays a non-negative number as one child object per digit, each given its digit's assets
 * through SetTextureWithMesh. Setting Value rebuilds all the digit objects. It lays them out from
 * the per-digit half-widths in m_CharSpaces and the chosen alignment.
 */
using UnityEngine;
using System.Globalization;

public class LCNumbers : MonoBehaviour {
	
	public TextAlignment m_Alignment;
	public float         m_Number;
	public float[]       m_CharSpaces                       = new float[10];    //숫자의 여백 ,점 
	[HideInInspector]
	public string[]      m_CharTextureName                  = new string[10]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty}; //숫자의 텍스쳐 
	[HideInInspector]
	public GameObject[]  m_NumGs                            = null;
	private float        m_NumLenth                         = 0;
	private float        m_WhiteSpace                       = 0.0f; //칸 여백 
	private float        m_Value                            =-1; 
	
	public float         Value {
		get { return m_Value;}
		set { 
			// Unchanged or negative values and a zero first spacing are ignored. m_Value starts at
			// -1, so the first non-negative assignment always builds.
			if(m_Value == value || value < 0 || m_CharSpaces[0] == 0)
				return;
			
			m_Value = value;
			
			// F0 rounds to whole digits, for example 12.6 becomes "13", so every character parses
			// as a digit index.
			string number = m_Value.ToString("F0", CultureInfo.InvariantCulture);
			float startXPos                                 = 0;
			float numberSize                                = 0;
			if(m_NumGs != null) {
				for(int i = 0 ; i < m_NumGs.Length; ++i) {
					DestroyImmediate(m_NumGs[i]);
				}
			}
			char[] c = number.ToCharArray();
			for(int i = 0; i < c.Length; ++i) {
				// Each spacing is a half-width, so the total width is twice their sum. The
				// m_WhiteSpace gaps are not counted in it.
				numberSize += (m_CharSpaces[int.Parse(c[i].ToString ())]) * 2;
			}
			switch(m_Alignment) {
			case TextAlignment.Left:
				startXPos = 0; //중점으로부터 좌표.
				break;
			case TextAlignment.Right:
				startXPos = - numberSize;
				break;
			case TextAlignment.Center:
				startXPos = - numberSize * 0.5f;
				break;
			}
			m_NumLenth                                      = 0;
			m_NumGs                                         = new GameObject[number.Length];
			for(int i = 0; i < number.Length; i++) {
				m_NumGs[i]                                  = new GameObject("["+i+"]"+number[i]);
				m_NumGs[i].AddComponent<MeshFilter>();
				m_NumGs[i].AddComponent<MeshRenderer>();
				Transform t                                 = m_NumGs[i].transform;
				int charValue                               = int.Parse(number[i].ToString());
				t.SetTextureWithMesh(m_CharTextureName[charValue]);
				t.parent                                    = this.transform;
				// Each digit is centred on its half-width. For "12" centred, with spacings 5 and
				// 10, the width is 30 and the start is -15, which puts the digits at -10 and 5.
				t.localPosition                             = new Vector3(startXPos + m_NumLenth + m_CharSpaces[charValue],0,0);
				m_NumLenth                                  = m_NumLenth + (m_CharSpaces[charValue]*2 + m_WhiteSpace);
			}
		}
	}
}
