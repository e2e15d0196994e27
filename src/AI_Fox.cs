/*
 * Raises the interrupt and knockback avoid counters for each cast and lowers both when that cast
 * ends.
 */
using UnityEngine;

public class AI_Fox : AI_JakoRange
{
    public AI_Fox(LogicComponent lc) : base(lc)
    {
    }

    public override void OnBeginCast()
    {
        m_Logic.InterruptAvoidCount++;
        m_Logic.KnockbackAvoidCount++;
    }

    public override void OnEndCast()
    {
        m_Logic.InterruptAvoidCount--;
        m_Logic.KnockbackAvoidCount--;
    }
}
