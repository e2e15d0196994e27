//------------------------------------------------------------------------------
//	Data_Audio
//	- Model Sequence 데이터에 사운드 데이터를 바인드한 값을 나타낸다.
//	- SoundResouce의 정보를 갖는다.
//------------------------------------------------------------------------------
public class Data_Audio
{
	public string	ModelID;
	public string	SequenceID;
	/// <summary>
	/// An animation frame index, turned into seconds by dividing by AnimationFPS in the viewer.
	/// </summary>
	public int		Frame;
	public string	ResourceName;
	public float	SoundLength;
	public int		InterruptLevel;
	
	/// <summary>
	/// Write-only setters that fill the fields from XML; SoundLength and InterruptLevel have none,
	/// so they keep their defaults unless set directly.
	/// </summary>
	public string XML_model_id		{ set{ ModelID = value; } }
	public string XML_sequence_id	{ set{ SequenceID = value; } }
	public int	  XML_frame			{ set{ Frame = value; } }
	public string XML_soundResource	{ set{ ResourceName = value; } }
}
