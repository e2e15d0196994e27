/// <summary>
/// One leaderboard row as the platform reports it: "rank\tid\tscore\tformatted score".
/// </summary>
public class RankData
{
	public int Rank;
	public string ID;
	public int Score;
	public string FormattedScore;

	public RankData(int rank, string id, int score, string formattedScore)
	{
		Rank = rank;
		ID = id;
		Score = score;
		FormattedScore = formattedScore;
	}
}
