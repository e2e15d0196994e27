/*
 * Runs one boss tick: skip units that can't take orders, drop an untargetable target, then call
 * the current state's delegate when SpecificUpdate returns true.
 */
using UnityEngine;

#region Base Section
public abstract class AI_BossBase : AI_EnemyBase
{

    public AI_BossBase(LogicComponent lc)
        : base(lc)
    {
    }

    #region Update

    public override void LogicUpdate()
    {
        if (!m_Logic.IsOrderable) return;
        if (m_TargetLogic != null && !m_TargetLogic.IsTargetable)
        {
            m_TargetLogic = null;
            return;
        }

        if (SpecificUpdate())
        {
            // A state of -1 is never used as a delegate index.
            if (m_State != -1 &&
                m_OnUpdateStateDelegates[m_State] != null)
            {
                m_OnUpdateStateDelegates[m_State]();
            }
        }
    }
    #endregion
}
#endregion
