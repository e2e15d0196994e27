using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Multi-line UI text shown on its TextMesh. Setting Text wraps it at m_LineWidth characters, sets
/// m_LineCount and applies m_LineSpace, m_FontColor and m_FontSize as they are at that moment, so a
/// field changed directly takes effect at the next Text (screens set Text to itself to re-lay it
/// out). Text reads back as it was set, without the inserted line breaks.
/// </summary>
public class LCTextLineC : LCMeshE
{
	public TextMesh		m_TextObj = null;
	public FONTLANGUAGE	m_FontLanguage;
	public FONTCOLOR	m_FontColor = FONTCOLOR.WHITE;
	public FONTSIZE		m_FontSize = FONTSIZE.LARGE;
	public FONTTYPE		m_FontType = FONTTYPE.CONTENTS;

	/// <summary>
	/// Characters per line, counted in the glyphs of m_FontLanguage; 0 or less leaves lines as
	/// they are.
	/// </summary>
	public int			m_LineWidth = 0;
	public float		m_LineSpace = 1f;

	[HideInInspector]
	public int			m_LineCount = 0;

	private string		m_Text = string.Empty;

	public string Text
	{
		get { return m_Text; }
		set
		{
			m_Text = value;

			List<string> lines = Wrap(m_Text, m_LineWidth, m_FontLanguage);
			m_LineCount = lines.Count;

			m_TextObj.text = string.Join("\n", lines.ToArray());
			m_TextObj.lineSpacing = m_LineSpace;
			LCTextC.ApplyFont(m_TextObj, m_FontColor, m_FontSize);
		}
	}

	public FONTCOLOR FontColor
	{
		get { return m_FontColor; }
		set
		{
			m_FontColor = value;
			LCTextC.ApplyFont(m_TextObj, m_FontColor, m_FontSize);
		}
	}

	public FONTSIZE FontSize
	{
		get { return m_FontSize; }
		set
		{
			m_FontSize = value;
			LCTextC.ApplyFont(m_TextObj, m_FontColor, m_FontSize);
		}
	}

	/// <summary>
	/// The face (title, subtitle or contents) the text is set in. Only kept: the faces are font
	/// art, and the TextMesh keeps the font it has.
	/// </summary>
	public FONTTYPE FontType
	{
		get { return m_FontType; }
		set { m_FontType = value; }
	}

	/// <summary>
	/// Breaks text into lines of at most width characters. Line breaks in the text are kept.
	/// Words are separated by spaces and a break drops the space it replaces; a word longer than
	/// a line is cut at the width. Japanese has no spaces between words, so it breaks after any
	/// character. An empty text has no lines. Example at width 10: "the quick brown fox" gives
	/// "the quick" and "brown fox".
	/// </summary>
	public static List<string> Wrap(string text, int width, FONTLANGUAGE language)
	{
		List<string> lines = new List<string>();

		if (text.Length == 0)
			return lines;

		foreach (string paragraph in text.Split('\n'))
		{
			if (width <= 0)
			{
				lines.Add(paragraph);
				continue;
			}

			if (language == FONTLANGUAGE.JAPANESE)
			{
				string rest = paragraph;
				while (rest.Length > width)
				{
					lines.Add(rest.Substring(0, width));
					rest = rest.Substring(width);
				}
				lines.Add(rest);
				continue;
			}

			string line = null;
			foreach (string word in paragraph.Split(' '))
			{
				if (line != null && line.Length + 1 + word.Length <= width)
				{
					line = line + " " + word;
					continue;
				}

				if (line != null)
					lines.Add(line);

				line = word;
				while (line.Length > width)
				{
					lines.Add(line.Substring(0, width));
					line = line.Substring(width);
				}
			}
			lines.Add(line);
		}

		return lines;
	}
}
