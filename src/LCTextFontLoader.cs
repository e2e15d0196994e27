/*
 * Loads bitmap font descriptions stored as XML text assets into shared static tables. LoadKRFont
 * reads Fonts/KR_ followed by the font type name, deserialises it through the nested Xml element
 * classes and turns each glyph into an ExChrInfo keyed by character id. Offsets and advance are
 * divided by the font size, and UVs are divided by the page size with y flipped. Each font type
 * loads once per run; m_Font, m_XmlFontElement and fontSize hold whichever type loaded last.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;

// 기존의 ExChrInfo는 우리 방식에 맞게 변환가능.
public class ExChrInfo 
{
	/// <summary>
	/// Texture page of the glyph, used as its sub-mesh index.
	/// </summary>
	public int		m_SubMesh;
	
	/// <summary>
	/// Lower-left and upper-right UV corners in 0 to 1 texture space.
	/// </summary>
	public Vector2	m_Uv1;
	public Vector2	m_Uv2;

	/// <summary>
	/// Glyph quad corners relative to the pen position, in units of the font size.
	/// </summary>
	public Vector2	m_Offset1;
	public Vector2	m_Offset2;
	
	public float	m_XAdvance;
}

public class LCTextFontLoader : MonoBehaviour 
{
	public static Dictionary< int , ExChrInfo > m_CharPresets = new Dictionary<int, ExChrInfo>();
	public static float fontSize{
		get{
			return m_FontSize;
		}
	}
	static float m_FontSize;

	public static TextAsset			m_Font;
	public static Material[]		m_Materials;

	// language & fonttype에 따라서.. 한번씩 로딩한것만..
	static bool[]			m_Loaded = new bool[ 3 ];

	public static XmlFontElement	m_XmlFontElement;

	/// <summary>
	/// m_Loaded has three slots, so FONTTYPE values must be 0 to 2; the flag is set before loading,
	/// so a type is not loaded a second time even if the first attempt fails.
	/// </summary>
	public static void LoadKRFont( FONTTYPE fontType)
	{
		if( m_Loaded[ (int)fontType ] )
			return;
		
		m_Loaded[ ( int )fontType ] = true;

		m_Font = Resources.Load( "Fonts/KR_" + fontType.ToString() , typeof( TextAsset ) ) as TextAsset;
		if( m_Font == null )
		{
			Debug.Log( "null" );
		}

		string xmlText = Encoding.UTF8.GetString(m_Font.bytes).Trim();
		StringReader sr = new StringReader( xmlText );
		XmlSerializer serializer = new XmlSerializer( typeof( XmlFontElement ) );
		
		m_XmlFontElement = ( XmlFontElement )serializer.Deserialize( sr );
		m_FontSize = (float)m_XmlFontElement.m_Info.m_Size;
		
		foreach( XmlCharElement elem in  m_XmlFontElement.m_Chars )
		{
			ExChrInfo info = new ExChrInfo();
			
			info.m_SubMesh = elem.m_Page;
			info.m_Offset1 = new Vector2( elem.m_XOffset / m_FontSize
			                             ,  elem.m_YOffset / m_FontSize);
			info.m_Offset2 = new Vector2( ( elem.m_XOffset + elem.m_Width ) / m_FontSize
			                             , ( elem.m_YOffset + elem.m_Height ) / m_FontSize );
			
			// Example: a 32 by 32 glyph at x 64, y 0 on a 256 by 256 page gives UVs (0.25, 0.875)
			// to (0.375, 1); y is flipped because the XML counts rows from the top.
			info.m_Uv1 = new Vector2( elem.m_X / m_XmlFontElement.m_Common.m_ScaleW 
			                         , 1 - ( elem.m_Y + elem.m_Height ) / m_XmlFontElement.m_Common.m_ScaleH );
			info.m_Uv2 = new Vector2( ( elem.m_X + elem.m_Width ) / m_XmlFontElement.m_Common.m_ScaleW
			                         , 1 - ( elem.m_Y ) / m_XmlFontElement.m_Common.m_ScaleH );
			
			// The advance is in units of the font size, e.g. 16 at size 32 gives 0.5.
			info.m_XAdvance = ( (float)elem.m_XAdvance	/ (float)m_XmlFontElement.m_Info.m_Size );

			// A repeated id, including an id already added by a different font type, replaces the
			// earlier entry, since all fonts share one static dictionary.
			m_CharPresets[ elem.m_Id ] = info;
		}


	}

	/// <summary>
	/// Mirrors the root font element with its common, info and chars children; XML attributes map
	/// to the fields named in each attribute.
	/// </summary>
	[System.Serializable]
	[XmlRoot( "font" )]
	public class XmlFontElement
	{
		[XmlElement( ElementName = "common" )]
		public XmlCommonElement		m_Common;
		
		[XmlElement( ElementName = "info" )]
		public XmlInfoElement		m_Info;

		[XmlArray( "chars" )]
		[XmlArrayItem( "char" )]
		public XmlCharElement[]		m_Chars;
	}

	[System.Serializable]
	public class XmlCommonElement
	{
		[XmlAttribute( AttributeName = "scaleW" )]
		public float	m_ScaleW;
		
		[XmlAttribute( AttributeName = "scaleH" )]
		public float	m_ScaleH;
		
		[XmlAttribute( AttributeName = "pages" )]
		public int		m_PageCount;
	}

	[System.Serializable]
	public class XmlCharElement
	{
		[XmlAttribute( AttributeName = "id" )]
		public int		m_Id;
		
		[XmlAttribute( AttributeName = "x" )]
		public float	m_X;
		[XmlAttribute( AttributeName = "y" )]
		public float	m_Y;
		[XmlAttribute( AttributeName = "width" )]
		public float	m_Width;
		[XmlAttribute( AttributeName = "height" )]
		public float	m_Height;
		
		[XmlAttribute( AttributeName = "xoffset" )]
		public float	m_XOffset;
		[XmlAttribute( AttributeName = "yoffset" )]
		public float	m_YOffset;
		[XmlAttribute( AttributeName = "xadvance" )]
		public float	m_XAdvance;
		
		[XmlAttribute( AttributeName = "page" )]
		public int		m_Page;
	}	

	[System.Serializable]
	public class XmlInfoElement
	{
		[XmlAttribute( AttributeName = "size" )]
		public float	m_Size;
	}

}
