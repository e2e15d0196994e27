/*
 * Builds on AI_Base with an empty Seeking, so each tick does nothing.
 */
using UnityEngine;

public class AI_Jako : AI_Base
{
	public AI_Jako(LogicComponent lc) : base(lc)
	{
	}
    public override void Seeking()
    {
    }
}
