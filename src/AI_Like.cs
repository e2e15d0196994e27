using UnityEngine;
/// <summary>
/// Ranged enemy that cannot be interrupted while casting.
/// </summary>
public class AI_Like : AI_JakoRange
{
    public AI_Like(LogicComponent lc) : base(lc)
    {
    }

    public override void OnBeginCast()
    {
        m_Logic.InterruptAvoidCount++;
    }

    public override void OnEndCast()
    {
        m_Logic.InterruptAvoidCount--;
    }
}
