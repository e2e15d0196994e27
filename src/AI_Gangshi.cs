/*
 * Drives a boss that picks a skill from its health level and its distance to the target. Idle
 * resets four cumulative thresholds, lets one Idle_* method fill them, then rolls a single random
 * number and casts the first skill whose threshold exceeds it, or chases when none does. Chasing
 * walks until within m_ChasingDistance and then returns to Idle; each finished cast goes to
 * Roaming, a short level-dependent pause before Idle. At the Hard level, a 25-second explosion
 * timer started in Idle_Hard sets m_ForceExplosion, which Idle_Hard turns into a guaranteed
 * explosion.
 */
using System;
using UnityEngine;

public class AI_Gangshi : AI_BossBase
{
    private enum State
    {
        Idle,
        Roaming,
        Chasing,
        Count
    }

    /// <summary>
    /// Skill slot indices in the logic component's skill list.
    /// </summary>
    const int SKILL_CLAW = 0;
    const int SKILL_SLAM = 1;

    const int SKILL_CHARM = 2;

    const int SKILL_EXPLOSION = 3;

    const int DISTANCE_NEAR = 125;
    /// <summary>
    /// Squared forms, compared directly against CalcSqrDistance results.
    /// </summary>
    const int SQRDISTANCE_NEAR = 125 * 125;

    const int DISTANCE_FAR = 200;
    const int SQRDISTANCE_FAR = 200 * 200;

    GameTimer m_WaitTimer;
    GameTimer m_ExplosionTimer;

    /// <summary>
    /// These are cumulative upper bounds checked in order, not separate chances. A value of -1 can
    /// never exceed a roll, so it disables that skill.
    /// </summary>
    float m_ClawProbability;
    float m_SlamProbability;

    float m_CharmProbability;
    float m_ExplosionProbability;

    /// <summary>
    /// Range at which Chasing stops. Mid-range rolls set it to 120, far rolls set it to 195, and
    /// near rolls leave it unchanged.
    /// </summary>
    float m_ChasingDistance = 120.0f;

    bool m_ForceExplosion;

    public AI_Gangshi(LogicComponent lc)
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
        // Stays null until the first Idle_Hard call creates the timer. After that it keeps running
        // at every level.
        if (m_ExplosionTimer != null)
        {
            if (m_ExplosionTimer.Update(GameConstants.FixedTimeStep))
            {
                m_ForceExplosion = true;
                // Restarted on each expiry, so a forced explosion is requested every 25 seconds.
                m_ExplosionTimer.Start();
            }
        }

        if(m_TargetLogic == null || !m_TargetLogic.IsTargetable)
        {
            return false;
        }

        return true;
    }

    public override void OnBeginCast()
    {
        // Raised for the length of each cast and lowered again in OnEndCast.
        m_Logic.InterruptAvoidCount++;
    }

    public override void OnEndCast()
    {
        m_Logic.InterruptAvoidCount--;

        SetState(State.Roaming);
    }

    void OnUpdateState_Idle()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            // When the distance is far, no Idle_* method sets the thresholds, so they stay 0.
            // Because a roll is never below 0, a far roll always leads to Chasing.
            m_ClawProbability = 0;
            m_SlamProbability = 0;
            m_CharmProbability = 0;
            m_ExplosionProbability = 0;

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

            // Example for Easy at near range, with claw at 0.8 and slam at 1.0: a roll of 0.5
            // casts claw, 0.9 casts slam, and a roll of exactly 1.0 fails every strict test and
            // chases.
            float randomValue = UnityEngine.Random.Range(0f, 1f);

            if(randomValue < m_ClawProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_CLAW, new Target(m_TargetLogic)));
            }
            else if(randomValue < m_SlamProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_SLAM, new Target(m_TargetLogic)));
            }
            else if(randomValue < m_CharmProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_CHARM, new Target(m_TargetLogic)));
            }
            else if(randomValue < m_ExplosionProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_EXPLOSION, new Target(m_TargetLogic)));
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
            // Clears the move order so that Idle, which only acts when there is no order, can roll
            // on the next update.
            m_Logic.IssueOrder(Order.None);
            SetState(State.Idle);
        }
        else
        {
            // The move toward the target is re-issued on every update until it is within range.
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetLogic)));
        }
    }

    void OnUpdateState_Roaming()
    {
        // Returns to Idle when the wait timer fires or is no longer enabled.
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

        // Normal waits longest at 0.5 seconds, and Frenzy barely waits at 0.01 seconds.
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
        if(sqrDistance < SQRDISTANCE_NEAR)
        {
            m_ClawProbability = 0.8f;
            m_SlamProbability = 1.0f;

            m_CharmProbability = -1;
            m_ExplosionProbability = -1;
        }
        else if (sqrDistance < SQRDISTANCE_FAR)
        {
            m_ClawProbability = 0.4f;
            m_SlamProbability = 0.6f;

            m_CharmProbability = -1;
            m_ExplosionProbability = -1;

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
            m_ClawProbability = 0.7f;
            m_SlamProbability = 0.9f;

            m_CharmProbability = 1.0f;
            m_ExplosionProbability = -1;
        }
        else if (sqrDistance < SQRDISTANCE_FAR)
        {
            m_ClawProbability = 0.4f;
            m_SlamProbability = 0.6f;

            m_CharmProbability = 0.8f;
            m_ExplosionProbability = -1f;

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
            m_ClawProbability = 0.5f;
            m_SlamProbability = 0.7f;

            m_CharmProbability = 1.0f;
            m_ExplosionProbability = -1;
        }
        else if (sqrDistance < SQRDISTANCE_FAR)
        {
            m_ClawProbability = 0.45f;
            m_SlamProbability = 0.5f;

            m_CharmProbability = 0.9f;
            m_ExplosionProbability = -1;

            m_ChasingDistance = 120;
        }
        else
        {
            m_ChasingDistance = DISTANCE_FAR - 5f;
        }

        // The first Hard roll creates the timer and forces an explosion at once. An explosion
        // threshold of 2 beats any roll, and the other thresholds at -1 can never be chosen first.
        if(m_ExplosionTimer == null || m_ForceExplosion == true)
        {
            if (m_ExplosionTimer == null)
            {
                m_ExplosionTimer = new GameTimer(25.0f);
                m_ExplosionTimer.Start();
            }

            m_ForceExplosion = false;

            m_ClawProbability = -1;
            m_SlamProbability = -1;
            m_CharmProbability = -1;
            m_ExplosionProbability = 2;
        }
    }

    public void Idle_Frenzy(float sqrDistance)
    {
        if (sqrDistance < SQRDISTANCE_NEAR)
        {
            m_ClawProbability = 0.9f;
            m_SlamProbability = 1f;

            m_CharmProbability = -1.0f;
            m_ExplosionProbability = -1;
        }
        else if (sqrDistance < SQRDISTANCE_FAR)
        {
            // Claw and slam at 0 can never be chosen, so at mid range this gives 30% charm and 70%
            // explosion.
            m_ClawProbability = 0.0f;
            m_SlamProbability = 0.0f;

            m_CharmProbability = 0.3f;
            m_ExplosionProbability = 1f;

            m_ChasingDistance = 120;
        }
        else
        {
            m_ChasingDistance = DISTANCE_FAR - 5f;
        }
    }

    #endregion

    int CalcLevel()
    {
        // Health fraction: above 0.9 is Easy (0), above 0.5 is Normal (1), above 0.1 is Hard (2),
        // and anything else is Frenzy (3). For example, exactly 0.5 counts as Hard.
        float health = m_Logic.HP / m_Logic.MaxHP;

        if(health > 0.9f)
        {
            return 0;
        }
        else if(health > 0.5f)
        {
            return 1;
        }
        else if(health > 0.1f)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }
}
