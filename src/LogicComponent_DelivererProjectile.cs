/*
 * Creates projectiles fired by a launcher and shapes their flight. Both factories take a fire
 * point from the launcher's ordered skill, spawn the object through the object manager and copy
 * the launcher's damage stats. They then attach AI_Projectile and order the skill at the target
 * object or position. The parabolic path turns target distance into a flight time and a peak
 * height carried by an airborne buff. The straight path sends MessageSeekAltitude toward the
 * target's hit height, and its Finding case fires at a far point under a knockback buff.
 */
using System;

public class LogicComponent_DelivererProjectile : LogicComponent_Deliverer
{
    /// <summary>
    /// Set only when the target is closer than minDistance. Zero means no override.
    /// </summary>
    protected float m_HoldingMoveSpeed;  // 포물선 계산에서 hold 해주는 시간 내내 다른 곳에서 속도에 영향을 주기 때문에 타입이 다름 별도로 넣어줌.

	/// <summary>
	/// 포물선 궤도를 가진 Projectile 초기화
	/// </summary>
	/// <param name="projectileID">Projectile Data ID</param>
	/// <param name="launcher">발사자</param>
	/// <param name="target">스킬의 대상</param>
    /// <param name="targetType">대상의 타입(타겟/위치/파인딩)</param>
	/// <param name="minPeak">최소 거리 높이</param>
	/// <param name="maxPeak">최대 거리 높이</param>
	/// <param name="minDistance">최소 거리</param>
	/// <param name="maxDistance">최대 거리</param>
    /// <param name="skillID">스킬 ID</param>
    /// <returns></returns>
    public static LogicComponent_DelivererProjectile CreateProjectile_Parabolic(int projectileID, LogicComponent launcher, Target target, ProjectileTargetType targetType,
        float minPeak, float maxPeak, float minDistance, float maxDistance, int skillID = 0)
    {
        LogicalVector2 firePoint = new LogicalVector2(0, 0);
        firePoint = CalcFirePoint(launcher);

        LogicalVector2 createPoint = launcher.Position + new LogicalVector2(firePoint.x, 0);

        float targetDistance = LogicalVector2.CalcDistance(createPoint, target.AvailablePosition);
        // With zero distance, the held speed computed below would be 0, which CalcMoveSpeed reads
        // as no override. So the spawn point moves one unit and the distance counts as 1.
        if (targetDistance == 0)
        {
            createPoint.x++;
            targetDistance = 1;
        }

        // projectileID must name an object of this class; otherwise the as-cast gives null.
        LogicComponent_DelivererProjectile projectile = TriggerManager.ObjectManagerInstance.CreateObject(projectileID, createPoint, launcher.Owner, ObjectDirection.Left, 1) as LogicComponent_DelivererProjectile;
        projectile.DuplicateCreatorStats(launcher);
        projectile.AI = new AI_Projectile(projectile);

        switch (targetType)
        {
            case ProjectileTargetType.Object:
                projectile.IssueOrder(new Order(OrderType.Skill, skillID, target));
                break;
            case ProjectileTargetType.Position:
                projectile.IssueOrder(new Order(OrderType.Skill, skillID, new Target(target.AvailablePosition)));
                break;
            case ProjectileTargetType.Finding:
                // Finding is not handled on a parabola: the projectile is killed and null is
                // returned, so callers must check the result.
                projectile.Kill(null, ImpactType.None);
                return null;
        }

        // Flight times truncate the distance to an integer and divide it by move speed. With speed
        // 10, a minDistance of 300.7 gives 30 times FixedTimeStep.
        float minFlyingTime = ((int)minDistance) / projectile.MoveSpeed * GameConstants.FixedTimeStep;
        float maxFlyingTime = ((int)maxDistance) / projectile.MoveSpeed * GameConstants.FixedTimeStep;

        float flyingTime = 0;
        float peakValue = 0;
        if (targetDistance < minDistance)
        {
            flyingTime = minFlyingTime;
            peakValue = minPeak;
            // A near target keeps the minimum flight time and slows the projectile instead. For
            // example, minDistance 300 and speed 10 give a minFlyingTime of 30 steps, so a target
            // at 150 holds the speed at 150 / 30 = 5, half the normal speed.
            projectile.m_HoldingMoveSpeed = (targetDistance / minFlyingTime) * GameConstants.FixedTimeStep;
        }
        else
        {
            // Past minDistance, time and peak scale linearly. With 100 and 500, a target at 300
            // gives a rate of 0.5, halfway between the minimums and maximums. Beyond maxDistance
            // the rate exceeds 1 and extrapolates, and equal min and max distances divide by zero.
            float rateOfflyingTime = (targetDistance - minDistance) / (maxDistance - minDistance);
            flyingTime = minFlyingTime + (maxFlyingTime - minFlyingTime) * rateOfflyingTime;
            peakValue = minPeak + (maxPeak - minPeak) * rateOfflyingTime;
        }

        // theta is the launch height as a share of the peak, so the fire height must not exceed
        // the peak or Asin returns NaN. FallingTime adds the part of the arc before launch in
        // proportion, which makes the begin progress passed below equal theta/π. For a fire height
        // of half the peak, theta is π/6, FallingTime is a fifth of flyingTime and the progress is
        // 1/6.
        float theta = (float)Math.Asin(firePoint.y / peakValue);
        float FallingTime = (theta * flyingTime) / ((float)Math.PI - theta);

        // Airborne only: no forced move, not cleared on new orders, and AirborneAllowRandom is set
        // to false below.
        Buff buff = new Buff(projectile, false, true, false, false, false, false, false, false);

        float airborneTime = flyingTime + FallingTime;
        buff.ChangeAirBorneData(peakValue, airborneTime, FallingTime / airborneTime, false);

        projectile.AddBuff(buff);

        return projectile;
    }

	/// <summary>
	/// 포물선 궤도를 가진 Projectile 초기화
	/// </summary>
	/// <param name="projectileID">Projectile Data ID</param>
	/// <param name="launcher">발사자</param>
	/// <param name="target">스킬의 대상</param>
	/// <param name="targetType">대상의 타입(타겟/위치/파인딩)</param>
	/// <param name="setFirePoint">고도 설정값</param>
	/// <param name="skillID">스킬 ID</param>
	/// <param name="forceAltitude">강제 고도 설정 여부</param>
	/// <param name="altitudeValue">강제 설정 고도 값</param>
	/// <returns></returns>
	public static LogicComponent_DelivererProjectile CreateProjectile(int projectileID, LogicComponent launcher, Target target, ProjectileTargetType targetType,
        bool setFirePoint, bool altitudeAdjusting, int skillID = 0, bool forceAltitude = false, float altitudeValue = 0)
    {
        LogicalVector2 firePoint = new LogicalVector2(0, 0);
        // Without setFirePoint the projectile starts at the launcher at altitude 0. forceAltitude
        // overrides only the height, whether or not the fire point was set.
        if (setFirePoint) firePoint = CalcFirePoint(launcher);   // Skill에 설정된 FirePoint 초기화
        if (forceAltitude) firePoint.y = altitudeValue;          // 고도 강제 설정
        LogicalVector2 createPoint = launcher.Position + new LogicalVector2(firePoint.x, 0);

        LogicComponent_DelivererProjectile projectile = TriggerManager.ObjectManagerInstance.CreateObject(projectileID, createPoint, launcher.Owner, ObjectDirection.Left, 1) as LogicComponent_DelivererProjectile;
        projectile.DuplicateCreatorStats(launcher);
        projectile.AI = new AI_Projectile(projectile);

        switch (targetType)
        {
            case ProjectileTargetType.Object:
                projectile.IssueOrder(new Order(OrderType.Skill, skillID, target));
                break;
            case ProjectileTargetType.Position:
                projectile.IssueOrder(new Order(OrderType.Skill, skillID, new Target(target.AvailablePosition)));
                break;
            case ProjectileTargetType.Finding:
                // Here target.Position is read as a direction. The sign of x aims the order at
                // (-10000, 0) or (10000, 0), with 0 counting as right. x and y, scaled by move
                // speed over FixedTimeStep, become the knockback amounts for the skill's duration.
                Target fakeTarget = new Target(new LogicalVector2((target.Position.x < 0 ? -10000 : 10000), 0));
                projectile.IssueOrder(new Order(OrderType.Skill, skillID, fakeTarget));
                // OrderedSkill must be set by the IssueOrder above, because its duration is read
                // below.
                Skill skill = projectile.OrderedSkill;

                Buff buff = new Buff(projectile, true, false, true, false, false, false, false, false);
                buff.MoveDirection = ObjectDirection.Right;
                buff.ChangeKnockBackData((target.Position.x * projectile.MoveSpeed) / GameConstants.FixedTimeStep,
                    skill.Data.Duration,
                    (target.Position.y * projectile.MoveSpeed) / GameConstants.FixedTimeStep);
                projectile.AddBuff(buff);
                break;
        }

        

        // 타겟 고도설정
        if(altitudeAdjusting) CalcTargetAltitude(firePoint.y, projectile, target.Object);
        else CalcTargetAltitude(firePoint.y, projectile, null);

        return projectile;
    }

    /// <summary>
    /// Mirrors x when the launcher faces left; x uses WU2Logical and y uses WU2Pixel. With no
    /// ordered skill the result is (0, 0).
    /// </summary>
    private static LogicalVector2 CalcFirePoint(LogicComponent launcher)
    {
        LogicalVector2 firePoint = new LogicalVector2(0,0);

        Skill skill = launcher.OrderedSkill;
        if(skill != null)
        {
            Data_Skill LOSkillData = skill.Data;
            firePoint.x = LOSkillData.FirePointX * GameConstants.WU2Logical * (launcher.Direction == ObjectDirection.Left ? -1 : 1);
            firePoint.y = LOSkillData.FirePointY * GameConstants.WU2Pixel;
        }

        return firePoint;
    }

    private static void CalcTargetAltitude(float beginAltitude, LogicComponent projectile, LogicComponent targetObject)
    {
        // A zero start altitude or a missing target object sends equal begin and end values with
        // rate 0, so the altitude stays put.
        if (beginAltitude == 0 || projectile == null || targetObject == null) 
        {
            projectile.Send(new MessageSeekAltitude(beginAltitude, beginAltitude, 0));
            return;
        }

        float endAltitude = targetObject.Data.ProjectileHitY * GameConstants.WU2Pixel;
        float seekAltitude = 0;
        float seekTime = 0;                                                                  // 고도 변경시에 필요한 시간 (단위 : 초 / 1초당 30프레임 처리)
        float targetDistance = LogicalVector2.CalcDistance(projectile.Position, targetObject.Position);
        if (targetDistance == 0)
        {
            targetDistance = 1;
        }

        // seekAltitude is the altitude change per unit of seekTime: a start of 20, an end of 50
        // and a seekTime of 15 give 2. A NaN result is only logged; the message is still sent.
        seekTime = targetDistance / projectile.MoveSpeed * GameConstants.FixedTimeStep;       // 이동속도에 초당 1미터 이동.
        seekAltitude = ((endAltitude - beginAltitude) / seekTime);       // 해당 시간동안 이동하기 위한 고도 수치.

        if (Single.IsNaN(seekAltitude))
        {
            UnityEngine.Debug.Log("DANGER!" + KeyChain.IntKeyToStringKey(targetObject.Data.ID) + "/" + targetDistance + " / " + seekTime);
        }
        projectile.Send(new MessageSeekAltitude(beginAltitude, endAltitude, seekAltitude));      
    }

    /// <summary>
    /// Instance form of the parabolic math in CreateProjectile_Parabolic. It reads the m_MoveSpeed
    /// field rather than the MoveSpeed property, takes the start altitude as a parameter, and gives
    /// its buff the Front direction.
    /// </summary>
    public void CalcParabolicOrbit(float beginAltitude, float minAltitude, float maxAltitude, float distance, float minDistance, float maxDistance)
    {
        float minFlyingTime = ((int)minDistance) / m_MoveSpeed * GameConstants.FixedTimeStep;
        float maxFlyingTime = ((int)maxDistance) / m_MoveSpeed * GameConstants.FixedTimeStep;

        float flyingTime = 0;
        float peakValue = 0;
        if (distance < minDistance)
        {
            flyingTime = minFlyingTime;
            peakValue = minAltitude;
            m_HoldingMoveSpeed = (distance / minFlyingTime) * GameConstants.FixedTimeStep;
        }
        else
        {
            float rateOfflyingTime = (distance - minDistance) / (maxDistance - minDistance);
            flyingTime = minFlyingTime + (maxFlyingTime - minFlyingTime) * rateOfflyingTime;
            peakValue = minAltitude + (maxAltitude - minAltitude) * rateOfflyingTime;
        }     

        float theta = (float)Math.Asin(beginAltitude / peakValue);
        float FallingTime = (theta * flyingTime) / ((float)Math.PI - theta);
        
        Buff buff = new Buff(this, false, true, false, false, false, false, false, false);
        buff.MoveDirection = ObjectDirection.Front;

        float airborneTime = flyingTime + FallingTime;
        buff.ChangeAirBorneData(peakValue, airborneTime, FallingTime / airborneTime, false);

        AddBuff(buff);
   }

    public override float CalcMoveSpeed()
    {
        if (m_HoldingMoveSpeed != 0)
        {
            return m_HoldingMoveSpeed;
        }
        else
        {
            return base.CalcMoveSpeed();
        }
    }
}
