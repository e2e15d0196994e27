/*
 * Drives a helper through a plain switch on status rather than state delegates. Status starts at
 * Idle, which moves straight to Search. Search picks a random enemy within range, and Fire keeps
 * casting Active01 at that enemy until it dies or moves more than 150 units away.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_LightningHelper : AI
{
    public enum TurretStatus
    {
        Idle = 0,
        Search,
        Fire,

        Count,
    }

    // Variables
    private TurretStatus status;
    private LogicComponent target;
    
    public AI_LightningHelper(LogicComponent lc) : base(lc)
    {
    }

    // Properties
    public TurretStatus Status
    {
        get { return status; }
        set { status = value; }
    }

    public override void Clear()
    {
        base.Clear();
    }

    // Methods
    public override void LogicUpdate()
    {
        // The whole update is skipped while the object cannot take orders.
        if (m_Logic.IsOrderable == false)
            return;
            
        switch (status)
        {
	    case TurretStatus.Idle:
            Idle();
            break;
	    case TurretStatus.Search:
            Search();
            break;
	    case TurretStatus.Fire:
            Fire();
            break;
        }
    }

    private void Search()
    {
        // The search radius is 50 units beyond the turret attack range.
        List<LogicComponent> enemys = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, m_Logic, GameConstants.AI_TurretAttackRange + 50.0f, true);

        if (enemys.Count > 0)
        {
            int random = Random.Range(0, enemys.Count);
            target = enemys[random];
            
            status = TurretStatus.Fire;
        }
    }

    private void Fire()
    {
        float distance = LogicalVector2.CalcSqrDistance(target.Position, m_Logic.Position);
        // The squared distance is compared with 150 squared.
        if (distance > 150 * 150)
        {
            status = TurretStatus.Search;
            return;
        }
            
        if (target.IsAlive == true)
        {
            // The cast order is reissued on every tick while the target stays alive and in range.
            m_Logic.IssueOrder(new Order(OrderType.Skill, (int)SkillIndex.Active01, new Target(target)));
        }
        else
        {
            status = TurretStatus.Search;
        }
    }

    private void Idle()
    {
        status = TurretStatus.Search;    
    }
}
