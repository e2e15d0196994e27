/*
 * Receives string messages from a platform game service and routes them into mission and ranking
 * state. An authentication reply of "1" makes MissionManager resubmit cleared missions that are
 * not yet synced. A successful achievement reply marks the matching mission synced, and then the
 * data is saved. A score reply is parsed into RankData rows for RankingUIController. The static
 * Instance points at the component that last ran Awake, and that component survives scene loads.
 */
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{

    public static GameCenterManager Instance = null;

    void Awake()
    {
        // Each Awake overwrites Instance, so if two of these components are alive, Instance names
        // the later one.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void ShowAchievementUI()
    {
    }
    public static void ShowLeaderboardUI(string category)
    {
    }
    public static void ResetAchievements()
    {
    }
    public static void SubmitAchievement(string identifier, double progress)
    {
    }
    public static void ReportScore(string category, long score)
    {
    }
    public static void GetLocalUserScoreForCategory(string category)
    {
    }

    public void OnGameCenterAuth(string message)
    {
        // Only the exact string "1" counts as signed in, and any other message is ignored.
        bool authed = (message == "1");
        if (authed)
            MissionManager.CheckGameCenterSync();
    }

    public void OnAchievementsSubmit(string message)
    {

        Debug.Log(message);
        // The message is expected as identifier, a tab, then a flag. A message with no tab splits
        // into one part and returns without saving.
        string[] strs = message.Split('\t');

        if (strs.Length < 2)
            return;

        string identifier = strs[0];
        // Only "1" counts as success. On failure the mission stays unsynced, so the next
        // CheckGameCenterSync submits it again.
        bool success = strs[1] == "1";

        if (success == true)
        {
            // FindMissionByGameCenterID returns null for an unknown ID or before
            // MissionManager.Init, and in that case only the save below runs.
            Mission mission = MissionManager.FindMissionByGameCenterID(identifier);
            if (mission != null)
            {
                mission.Status.IsGameCenterSynced = true;
            }
        }

        // Runs on failure too, and when no mission matches the identifier.
        KeyValueManager.Save();
    }

    public void OnScoreReport(string message)
    {
        Debug.Log(message);
    }

    public void OnGetUserScore(string message)
    {

        //myData / allData
        string[] datas = message.Split('\n');
        // The first line must hold at least four tab-separated fields. Otherwise the method
        // returns before the current ranking list is touched.
        if (datas[0].Split('\t').Length < 4)
            return;

        // The list is cleared before rows are added, so each reply replaces the previous ranking
        // rather than extending it.
        RankingUIController ranking = RankingUIController.Instance;

        //list 초기화
        ranking.RankingList.Clear();

        //my data
        string[] rankAndScore = datas[0].Split('\t');
        // Fields are read by position as int, string, int, string. A non-numeric first or third
        // field makes int.Parse throw FormatException after the list has already been cleared.
        ranking.SetMyData(new RankData(int.Parse(rankAndScore[0]), rankAndScore[1], int.Parse(rankAndScore[2]), rankAndScore[3]));

        //all date
        for (int i = 1; i < datas.Length; i++)
        {
            // Blank lines, such as one left by a trailing newline, are skipped. Every other line
            // needs the same four fields as the first.
            if (datas[i].Length == 0)
                continue;

            rankAndScore = datas[i].Split('\t');
            ranking.RankingList.Add(new RankData(int.Parse(rankAndScore[0]), rankAndScore[1], int.Parse(rankAndScore[2]), rankAndScore[3]));
        }

        //create item
        ranking.CreateItem();
    }
}
