/// <summary>
/// Event IDs of StageUIListener's fixed buttons. They are negative because its stage buttons send
/// their running index, 0 and up.
/// </summary>
public enum BUTTON_ID
{
	GO = -1,
	BACK = -2,
	EPISODE = -3,
}
