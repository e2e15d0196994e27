/// <summary>
/// Index into the stat multiplier arrays (Data_Buff.StatMultiplier, LogicComponent's). It names the
/// same slots as ObjectStat, in the same order: Attack is Strength, Defense is Defence, Critical is
/// Dexterity and Speed is Move.
/// </summary>
public enum StatType
{
	Attack,
	Defense,
	Critical,
	Health,
	Speed,
}
