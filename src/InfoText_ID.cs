/// <summary>
/// Slots of CharInfoUIListener.m_TextPCInfo.
/// </summary>
public enum InfoText_ID
{
	Txt_Name,
	Txt_Att,
	Txt_CRI,
	Txt_MV,
	Txt_DEF,
	Txt_HP,
	Txt_LV,

	Count
}
