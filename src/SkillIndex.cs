/// <summary>
/// Index of a helper unit's skill in its skill list.
/// </summary>
public enum SkillIndex
{
	Active01,
}
