/*
 * Drives a bar drawn by a GameUI3DividedPlane on the same object. Progress sets the filled width,
 * the enabled flag sets a color property on the bar and its background, and text and face-icon
 * values are pushed to their components only when they change.
 */
using UnityEngine;

/// <summary>
/// 
/// 게임 내에서 특정 객체에 붙어서 사용하게 됨
/// </summary>
public class GameUIHPBar : MonoBehaviour 
{
	public LCTextC m_Text = null;
	public GameUIPlane m_FacePlane = null;
	public GameUI3DividedPlane m_BackPlane = null;

	private GameUI3DividedPlane m_UIPlane = null;

	private bool m_Enabled = true;
	private string m_String = string.Empty;
	/// <summary>
	/// -1 lies outside the clamped range, so the first Progress assignment, made in Start, always
	/// differs and redraws.
	/// </summary>
	private float m_Progress = -1.0f;

	public bool Enabled
	{
		set
		{
			if (m_Enabled != value)
			{
				m_Enabled = value;

				Vector3 colorProperties;
				if (m_UIPlane != null)
				{
					colorProperties = m_UIPlane.m_ColorProperties;
					// Only the y channel changes: 0 when enabled and 0.01 when disabled. Before
					// Start, m_UIPlane is null, so the flag is stored but the bar itself is not
					// redrawn.
					if (m_Enabled)
						colorProperties.y = 0.0f;
					else
						colorProperties.y = 0.01f;

					m_UIPlane.m_ColorProperties = colorProperties;
					m_UIPlane.UpdateMesh();
				}

				if (m_BackPlane != null)
				{
					colorProperties = m_BackPlane.m_ColorProperties;
					if (m_Enabled)
						colorProperties.y = 0.0f;
					else
						colorProperties.y = 0.01f;

					m_BackPlane.m_ColorProperties = colorProperties;
					m_BackPlane.UpdateMesh();
				}
			}
		}
	}

	public float Progress
	{

		set
		{
			float progress = Mathf.Clamp01(value);

			if (m_Progress != progress)
			{
				m_Progress = progress;

				if (m_UIPlane != null)
				{
					Vector2 width = m_UIPlane.m_Width;
					// The filled width is the full width x scaled by progress; for example, a full
					// width of 200 at progress 0.25 gives 50.
					width.y = width.x * m_Progress;
					m_UIPlane.m_Width = width;
					m_UIPlane.UpdateMesh();
				}
			}
		}
	}

	public string Text
	{
		set
		{
			if (m_Text == null)
				return;

			if (m_String != value)
			{
				m_String = value;
				m_Text.Text = m_String;
			}
		}
	}

	public string FaceTexture
	{
		set
		{
				if (m_FacePlane == null)
					return;

				if (m_FacePlane.m_TextureName != value)
				{
					m_FacePlane.m_TextureName = value;
					m_FacePlane.UpdateMesh();
				}
		}
	}

	void Start ()
	{
		m_UIPlane = gameObject.GetComponent<GameUI3DividedPlane>();
		Progress = 1.0f;
	}
}
