using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Skill targetting pattern (part of a Data_Skill row)
// =============================================================================

public class SkillTargettingPattern
{
	public bool NeedChase;
	public bool Guided;
	public bool ListenLocation;
	public bool AlignY;
	public bool UseLastTarget;
}
