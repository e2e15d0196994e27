/*
 * Fills one ranking row with its rank, ID and score text, and IsMyRanking recolours all three
 * lemon to mark a row.
 */
using UnityEngine;

public class RankingItem : MonoBehaviour
{
	private RankingUIController m_Owner;

	public Renderer m_BGRenderer;
	public LCTextC m_TxtRank;
	public LCTextC m_TxtID;
	public LCTextC m_TxtScore;

	public void Init(RankData data)
	{
		// Odd ranks hide the background, so rank 3 has none and rank 4 keeps it.
		if (data.Rank % 2 == 1)
		{
			m_BGRenderer.enabled = false;
		}

		m_TxtRank.Text = data.Rank.ToString();
		m_TxtID.Text = data.ID;
		m_TxtScore.Text = data.Score.ToString();
	}

	public void IsMyRanking()
	{
		m_TxtRank.FontColor = FONTCOLOR.LEMON;
		m_TxtID.FontColor = FONTCOLOR.LEMON;
		m_TxtScore.FontColor = FONTCOLOR.LEMON;
	}
}
