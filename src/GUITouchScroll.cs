using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list of numRows rows, labelled from fileList, drawn with the immediate-mode GUI inside
/// m_ListRect. Dragging a finger (or the mouse) over it scrolls the rows; a press released without
/// moving more than m_TapDistance pixels is a tap, and a tap on a row calls Clicked with its index.
/// </summary>
public class GUITouchScroll : MonoBehaviour
{
	public List<string>	fileList = new List<string>();
	public int			numRows = 0;

	public Rect			m_ListRect = new Rect(640, 100, 200, 490);
	public float		m_RowHeight = 30f;
	public float		m_TapDistance = 10f;

	private float		m_ScrollY = 0f;
	private bool		m_IsTouching = false;
	private float		m_LastY = 0f;
	private float		m_MoveDistance = 0f;

	void Update()
	{
		// GUI rows run down from the top of the screen; input positions run up from the bottom.
		Vector3 mouse = Input.mousePosition;
		float x = mouse.x;
		float y = Screen.height - mouse.y;

		if (Input.GetMouseButtonDown(0))
		{
			m_IsTouching = x >= m_ListRect.x && x <= m_ListRect.x + m_ListRect.width
				&& y >= m_ListRect.y && y <= m_ListRect.y + m_ListRect.height;
			m_LastY = y;
			m_MoveDistance = 0f;
		}

		if (m_IsTouching == false)
			return;

		// Rows follow the finger: moving up shows later rows. The list stops at its first and last
		// row.
		float maxScroll = Mathf.Max(0f, numRows * m_RowHeight - m_ListRect.height);
		m_ScrollY = Mathf.Clamp(m_ScrollY + (m_LastY - y), 0f, maxScroll);
		m_MoveDistance += Mathf.Abs(m_LastY - y);
		m_LastY = y;

		if (Input.GetMouseButtonUp(0))
		{
			m_IsTouching = false;

			if (m_MoveDistance <= m_TapDistance)
			{
				int index = Mathf.FloorToInt((y - m_ListRect.y + m_ScrollY) / m_RowHeight);
				if (index >= 0 && index < numRows)
				{
					Clicked(index);
				}
			}
		}
	}

	void OnGUI()
	{
		for (int i = 0; i < numRows; i++)
		{
			float top = m_ListRect.y + i * m_RowHeight - m_ScrollY;

			// Only rows wholly inside the list area are drawn.
			if (top < m_ListRect.y || top + m_RowHeight > m_ListRect.y + m_ListRect.height)
				continue;

			GUI.Label(new Rect(m_ListRect.x, top, m_ListRect.width, m_RowHeight), fileList[i]);
		}
	}

	/// <summary>
	/// Called with the index of a tapped row.
	/// </summary>
	protected virtual void Clicked(int index)
	{
	}
}
