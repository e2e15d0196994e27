using System.Collections.Generic;

/// <summary>
/// Counters that missions are checked against, for one run or summed over all runs. Per-key counts
/// are keyed by unit, skill or item ID. The fields are saved by XMLMissionAccumulatedDataSerializer
/// by name: the int fields as they are, the fields ending in "List" by its own code.
/// </summary>
public class MissionAccumulatedData
{
	public Dictionary<int, int> KillCountList = new Dictionary<int, int>();
	public Dictionary<int, int> SkillUseCountList = new Dictionary<int, int>();
	public Dictionary<int, int> CollectCountList = new Dictionary<int, int>();

	public int TotalTagUseCount = 0;
	public int TotalAssistUseCount = 0;
	public int TotalDealtDamage = 0;
	public int TotalReceivedDamage = 0;
	public int TotalDeathCount = 0;
	public int TotalSeduceCount = 0;

	public void Clear()
	{
		KillCountList.Clear();
		SkillUseCountList.Clear();
		CollectCountList.Clear();

		TotalTagUseCount = 0;
		TotalAssistUseCount = 0;
		TotalDealtDamage = 0;
		TotalReceivedDamage = 0;
		TotalDeathCount = 0;
		TotalSeduceCount = 0;
	}

	/// <summary>
	/// Makes this a copy of source. The lists are copied entry by entry, so later changes to one
	/// do not show in the other.
	/// </summary>
	public void Duplicate(MissionAccumulatedData source)
	{
		Clear();
		AddCounts(KillCountList, source.KillCountList);
		AddCounts(SkillUseCountList, source.SkillUseCountList);
		AddCounts(CollectCountList, source.CollectCountList);

		TotalTagUseCount = source.TotalTagUseCount;
		TotalAssistUseCount = source.TotalAssistUseCount;
		TotalDealtDamage = source.TotalDealtDamage;
		TotalReceivedDamage = source.TotalReceivedDamage;
		TotalDeathCount = source.TotalDeathCount;
		TotalSeduceCount = source.TotalSeduceCount;
	}

	/// <summary>
	/// A new object holding the sums; neither side changes. A key present on one side only keeps
	/// its count. Example: kills {7: 40} + {7: 5, 9: 1} gives {7: 45, 9: 1}.
	/// </summary>
	public static MissionAccumulatedData operator +(MissionAccumulatedData a, MissionAccumulatedData b)
	{
		MissionAccumulatedData sum = new MissionAccumulatedData();
		sum.Duplicate(a);

		AddCounts(sum.KillCountList, b.KillCountList);
		AddCounts(sum.SkillUseCountList, b.SkillUseCountList);
		AddCounts(sum.CollectCountList, b.CollectCountList);

		sum.TotalTagUseCount += b.TotalTagUseCount;
		sum.TotalAssistUseCount += b.TotalAssistUseCount;
		sum.TotalDealtDamage += b.TotalDealtDamage;
		sum.TotalReceivedDamage += b.TotalReceivedDamage;
		sum.TotalDeathCount += b.TotalDeathCount;
		sum.TotalSeduceCount += b.TotalSeduceCount;

		return sum;
	}

	private static void AddCounts(Dictionary<int, int> target, Dictionary<int, int> source)
	{
		foreach (KeyValuePair<int, int> pair in source)
		{
			if (target.ContainsKey(pair.Key))
			{
				target[pair.Key] += pair.Value;
			}
			else
			{
				target.Add(pair.Key, pair.Value);
			}
		}
	}
}
