/*
 * Drives a boss with the same Idle, Chasing and Roaming cycle as a cumulative-threshold skill
 * roller: Idle fills fire, nuke, warp and parade thresholds from its health level and distance,
 * then rolls once. A parade is forced at mid range once in Hard and once in Frenzy, tracked by the
 * UseSkillParade flags that OnBeginCast clears. Each cast raises InterruptAvoidCount, and warp
 * also raises KnockbackAvoidCount. OnEndCast lowers both and enters Roaming for a level-dependent
 * pause.
 */
using System;
using UnityEngine;

public class AI_GeneralKim : AI_BossBase
{
    private enum State
    {
        Idle,
        Roaming,
        Chasing,
        Count
    }

    /// <summary>
    /// Skill slot indices, also compared against Order.Index in OnBeginCast.
    /// </summary>
    const int SKILL_PARADE = 0;
    const int SKILL_NUKE   = 1;

    const int SKILL_FIRE   = 2;

    const int SKILL_WARP   = 3;

    const int DISTANCE_NEAR     = 125;
    const int SQRDISTANCE_NEAR  = 125 * 125;

    const int DISTANCE_FAR        = 200;
    const int SQRDISTANCE_FAR     = 200 * 200;

    GameTimer m_WaitTimer;

    /// <summary>
    /// Cumulative upper bounds checked in order. A value of -1 disables a skill; a value equal to
    /// the one before it makes that skill unreachable.
    /// </summary>
    float m_FireProbability;
    float m_NukeProbability;

    float m_WarpProbability;
    float m_ParadeProbability;

    /// <summary>
    /// Records that the warp raised KnockbackAvoidCount, so OnEndCast lowers it only for a warp.
    /// </summary>
    bool m_UsingWarp = false;
    /// <summary>
    /// Flag 0 forces the Hard mid-range parade and flag 1 forces the Frenzy one, each while still
    /// true.
    /// </summary>
    bool[] UseSkillParade = new bool[2] { true, true };

    /// <summary>
    /// Range at which Chasing stops: 120 after mid-range rolls and 195 after far rolls.
    /// </summary>
    float m_ChasingDistance = 120.0f;

    public AI_GeneralKim(LogicComponent lc)
        : base(lc)
    {
        m_WaitTimer = new GameTimer(0.1f);
        m_OnUpdateStateDelegates[(int)State.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)State.Roaming] = OnUpdateState_Roaming;
        m_OnUpdateStateDelegates[(int)State.Chasing] = OnUpdateState_Chasing;

        m_OnEnterStateDelegates[(int)State.Roaming] = OnEnterState_Roaming;

        SetState(State.Idle);
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || !m_TargetLogic.IsTargetable)
        {
            return false;
        }

        return true;
    }

    public override void OnBeginCast()
    {
        m_Logic.InterruptAvoidCount++;

        // The current order's index identifies which skill is starting to cast.
        if(m_Logic.Order.Index == SKILL_WARP)
        {
            m_UsingWarp = true;
            m_Logic.KnockbackAvoidCount++;
        }
        else if (m_Logic.Order.Index == SKILL_PARADE)
        {
            // Uses up the first unused parade flag, starting at the current level's index. Index 0
            // blocks the forced parade in Hard and index 1 blocks it in Frenzy, so a parade cast in
            // Frenzy only uses up Frenzy's flag.
            for (int i = (CalcLevel() == 3) ? 1 : 0; i < 2; i++)
            {
                if (UseSkillParade[i] == true)
                {
                    // Logs the flag's value and its index before the flag is cleared.
                    UnityEngine.Debug.Log(UseSkillParade[i] + "   " + i);
                    UseSkillParade[i] = false;
                    break;
                }
            }
        }
    }

    public override void OnEndCast()
    {
        m_Logic.InterruptAvoidCount--;

        if(m_UsingWarp == true)
        {
            m_UsingWarp = false;
            m_Logic.KnockbackAvoidCount--;
        }

        // Every finished cast leads to the Roaming pause before the next roll.
        SetState(State.Roaming);
    }

    void OnUpdateState_Idle()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            // Far rolls leave these at 0, so they always lead to Chasing.
            m_FireProbability  = 0;
            m_NukeProbability  = 0;
            m_WarpProbability  = 0;
            m_ParadeProbability = 0;

            float distance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);

            switch (CalcLevel())
            {
                case 0:
                    Idle_Easy(distance);
                    break;
                case 1:
                    Idle_Normal(distance);
                    break;
                case 2:
                    Idle_Hard(distance);
                    break;
                case 3:
                    Idle_Frenzy(distance);
                    break;
            }

            float randomValue = UnityEngine.Random.Range(0f, 1f);

            if (randomValue < m_FireProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_FIRE, new Target(m_TargetLogic)));
            }
            else if(randomValue < m_NukeProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_NUKE, new Target(m_TargetLogic)));
            }
            else if(randomValue < m_WarpProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_WARP, new Target(m_TargetLogic)));
            }
            else if(randomValue <= m_ParadeProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_PARADE, new Target(m_TargetLogic)));
            }
            else
            {
                SetState(State.Chasing);
            }
        }
    }

    void OnUpdateState_Chasing()
    {
        float sqareChasingDistance = m_ChasingDistance * m_ChasingDistance;

        if (LogicalVector2.CalcSqrDistance(m_Logic.Position, m_TargetLogic.Position) < sqareChasingDistance)
        {
            // Clears the move so Idle can roll on the next update.
            m_Logic.IssueOrder(Order.None);
            SetState(State.Idle);
        }
        else
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetLogic)));
        }
    }

    void OnUpdateState_Roaming()
    {
        if (m_WaitTimer.Update(GameConstants.FixedTimeStep) || (!m_WaitTimer.Enabled))
        {
            SetState(State.Idle);

            return;
        }
    }

    void OnEnterState_Roaming()
    {
        int level = CalcLevel();

        float waitTime = 0.3f;

        // Normal waits 0.5 seconds and Frenzy only 0.01 seconds between a cast and the next roll.
        switch (level)
        {
            case 0:
                waitTime = 0.3f;
                break;
            case 1:
                waitTime = 0.5f;
                break;
            case 2:
                waitTime = 0.2f;
                break;
            case 3:
                waitTime = 0.01f;
                break;
        }

        m_WaitTimer = new GameTimer(waitTime);
        m_WaitTimer.Start();
    }
    #region idleState
    public void Idle_Easy(float sqrDistance)
    {
        if (sqrDistance < SQRDISTANCE_NEAR)
        {
            m_FireProbability = 0.7f;
            m_NukeProbability = 1f;

            m_WarpProbability = -1;
            m_ParadeProbability = -1;
        }
        else if (sqrDistance < SQRDISTANCE_FAR)
        {
            m_FireProbability = 0.5f;
            // Nuke's threshold equals fire's, so at Easy mid range a roll is 50% fire and 50%
            // chase.
            m_NukeProbability = 0.5f;

            m_WarpProbability = -1;
            m_ParadeProbability = -1;

            m_ChasingDistance = 120;
        }
        else
        {
            m_ChasingDistance = DISTANCE_FAR - 5f;
        }
    }

    public void Idle_Normal(float sqrDistance)
    {
        if (sqrDistance < SQRDISTANCE_NEAR)
        {
            m_FireProbability = 0.5f;
            m_NukeProbability = 0.75f;

            m_WarpProbability = 1.0f;
            m_ParadeProbability = -1;
        }
        else if (sqrDistance < SQRDISTANCE_FAR)
        {
            m_FireProbability = 0.4f;
            m_NukeProbability = 0.6f;

            m_WarpProbability = 0.8f;
            m_ParadeProbability = -1f;

            m_ChasingDistance = 120;
        }
        else
        {
            m_ChasingDistance = DISTANCE_FAR - 5f;
        }
    }

    public void Idle_Hard(float sqrDistance)
    {
        if (sqrDistance < SQRDISTANCE_NEAR)
        {
            m_FireProbability = 0.5f;
            m_NukeProbability = 0.7f;

            m_WarpProbability = 1.0f;
            m_ParadeProbability = -1;
        }
        else if (sqrDistance < SQRDISTANCE_FAR)
        {
            // With fire, nuke and warp at 0, no strict test passes, so the parade is certain. This
            // branch leaves m_ChasingDistance unchanged.
            if(UseSkillParade[0] == true)
            {
                m_FireProbability = 0f;
                m_NukeProbability = 0f;
                m_WarpProbability = 0f;
                m_ParadeProbability = 1f;
            }
            else
            {
                m_FireProbability = 0.45f;
                m_NukeProbability = 0.5f;

                m_WarpProbability = 0.8f;
                m_ParadeProbability = -1;

                m_ChasingDistance = 120;
            }
        }
        else
        {
            m_ChasingDistance = DISTANCE_FAR - 5f;
        }
    }

    public void Idle_Frenzy(float sqrDistance)
    {
        if (sqrDistance < SQRDISTANCE_NEAR)
        {
            // At Frenzy near range the split is 30% fire, 40% nuke, 20% warp and 10% parade.
            // Parade stays available here even after both flags are used.
            m_FireProbability = 0.3f;
            m_NukeProbability = 0.7f;

            m_WarpProbability = 0.9f;
            m_ParadeProbability = 1f;
        }
        else if (sqrDistance < SQRDISTANCE_FAR)
        {
            if(UseSkillParade[1]== true)
            {
                m_FireProbability   = 0.0f;
                m_NukeProbability   = 0.0f;

                m_WarpProbability   = 0.0f;
                m_ParadeProbability = 1f;

                m_ChasingDistance = 120;
            }
            else
            {
                // At Frenzy mid range with no forced parade, the split is 10% fire, 10% nuke, 70%
                // warp and 10% chase.
                m_FireProbability = 0.1f;
                m_NukeProbability = 0.2f;

                m_WarpProbability = 0.9f;
                m_ParadeProbability = -1;

                m_ChasingDistance = 120;
            }
            
        }
        else
        {
            m_ChasingDistance = DISTANCE_FAR - 5f;
        }
    }
    #endregion

    int CalcLevel()
    {
        // Health fraction: above 0.85 is Easy, above 0.5 is Normal, above 0.2 is Hard, and the
        // rest is Frenzy. These cutoffs differ from Gangshi's.
        float health = m_Logic.HP / m_Logic.MaxHP;

        if (health > 0.85f)
        {
            return 0;
        }
        else if (health > 0.5f)
        {
            return 1;
        }
        else if (health > 0.2f)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }
}
