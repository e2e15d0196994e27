using UnityEngine;

/// <summary>
/// One-line UI text shown on its TextMesh. Setting Text applies m_FontColor and m_FontSize as they
/// are at that moment, so a field changed directly takes effect at the next Text; FontColor and
/// FontSize apply at once. Line spacing and character size are left to the TextMesh.
/// </summary>
public class LCTextC : LCMeshE
{
	public TextMesh		m_TextObj = null;
	/// <summary>
	/// The language of the text, set by the screens before Text. Only kept: a one-line text needs
	/// no breaking rule.
	/// </summary>
	public FONTLANGUAGE	m_FontLanguage;
	public FONTCOLOR	m_FontColor = FONTCOLOR.WHITE;
	public FONTSIZE		m_FontSize = FONTSIZE.LARGE;

	private string		m_Text = string.Empty;

	// Indexed by FONTCOLOR.
	private static Color[] m_Colors = new Color[]
	{
		new Color(1f, 1f, 1f, 1f),			// WHITE
		new Color(0f, 0f, 0f, 1f),			// BLACK
		new Color(0.2f, 0.4f, 1f, 1f),		// BLUE
		new Color(0.6f, 0.9f, 1f, 1f),		// CRYSTAL
		new Color(0.4f, 0.7f, 1f, 1f),		// CRYSTAL_2
		new Color(1f, 0.5f, 0.45f, 1f),		// PEACH_RED
		new Color(0.9f, 0.35f, 0.3f, 1f),	// PEACH_RED_2
		new Color(0.55f, 0.65f, 0.55f, 1f),	// GREEN_GRAY
		new Color(0.45f, 0.5f, 0.3f, 1f),	// US_ARMY
		new Color(0f, 0.65f, 0.45f, 1f),	// JADE
		new Color(0.75f, 0.7f, 0.45f, 1f),	// KHAKI
		new Color(1f, 0.95f, 0.3f, 1f),		// LEMON
		new Color(0.6f, 0.85f, 0.2f, 1f),	// Y_GREEN
		new Color(0.5f, 0.5f, 0.5f, 1f),	// GRAY
		new Color(1f, 0f, 0f, 1f)			// RED
	};

	// Point sizes indexed by FONTSIZE.
	private static int[] m_Sizes = new int[] { 24, 32, 40 };

	public string Text
	{
		get { return m_Text; }
		set
		{
			m_Text = value;
			m_TextObj.text = m_Text;
			ApplyFont(m_TextObj, m_FontColor, m_FontSize);
		}
	}

	public FONTCOLOR FontColor
	{
		get { return m_FontColor; }
		set
		{
			m_FontColor = value;
			ApplyFont(m_TextObj, m_FontColor, m_FontSize);
		}
	}

	public FONTSIZE FontSize
	{
		get { return m_FontSize; }
		set
		{
			m_FontSize = value;
			ApplyFont(m_TextObj, m_FontColor, m_FontSize);
		}
	}

	/// <summary>
	/// The colour goes on the TextMesh, not on the material, so fades that change the material's
	/// alpha keep working across Text changes.
	/// </summary>
	public static void ApplyFont(TextMesh textObj, FONTCOLOR color, FONTSIZE size)
	{
		textObj.color = m_Colors[(int)color];
		textObj.fontSize = m_Sizes[(int)size];
	}
}
