using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Leaderboard list of the result screen. Init asks the platform for the stage's leaderboard; the
/// answer comes back through GameCenterManager.OnGetUserScore, which fills RankingList, sets the
/// player's own row and calls CreateItem.
/// </summary>
public class RankingUIController : MonoBehaviour
{
	public static RankingUIController Instance = null;

	public RankingItem			m_ItemPrefab;
	public float				m_ItemGap = 40f;

	public List<RankData>		RankingList = new List<RankData>();

	private RankData			m_MyData = null;
	private List<RankingItem>	m_ItemList = new List<RankingItem>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Empties the list shown for an earlier stage before asking for this one's.
	/// </summary>
	public void Init(Profile_Stage profile)
	{
		RankingList.Clear();
		m_MyData = null;
		ClearItems();

		GameCenterManager.GetLocalUserScoreForCategory(profile.GameCenterRankingCategory);
	}

	public void SetMyData(RankData data)
	{
		m_MyData = data;
	}

	/// <summary>
	/// Builds one item per row of RankingList, top to bottom, m_ItemGap apart. The row with the
	/// player's own rank and ID is highlighted.
	/// </summary>
	public void CreateItem()
	{
		ClearItems();

		for (int i = 0; i < RankingList.Count; i++)
		{
			RankData data = RankingList[i];

			RankingItem item = Instantiate(m_ItemPrefab) as RankingItem;
			item.transform.parent = transform;
			item.transform.localPosition = new Vector3(0, -i * m_ItemGap, 0);
			item.Init(data);

			if (m_MyData != null && m_MyData.Rank == data.Rank && m_MyData.ID == data.ID)
			{
				item.IsMyRanking();
			}

			m_ItemList.Add(item);
		}
	}

	private void ClearItems()
	{
		foreach (RankingItem item in m_ItemList)
		{
			Destroy(item.gameObject);
		}
		m_ItemList.Clear();
	}
}
