/// <summary>
/// The team's hero slots; Count is the length of the saved selection.
/// </summary>
public enum PlayerType
{
	PC1,
	PC2,
	PC3,

	Count
}
