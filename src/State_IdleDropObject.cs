/*
 * Keeps a dropped item on the field until it expires or someone collects it. Enter builds an
 * optional lifetime timer and a fade timer. Each Update fires the fade cinematic, removes the item
 * on expiry, and otherwise checks for a collector. Auto-eat goes first, then the current player
 * character, then the first enemy allowed to pick items up. Every collection sends a skill-handler
 * message and a collect message, then moves the item to CollectionCinematic.
 */
using UnityEngine;
using System.Collections.Generic;

public class State_IdleDropObject : IObjectState
{
    /// <summary>
    /// Stays null for permanent drops, so they never expire by time.
    /// </summary>
    private GameTimer m_DurationTimer;
    private GameTimer m_FadingTimer;
    
    // 소멸이 되어 가려는 그 시점에 날아갈 메시지의 타입이다
    private CinematicType m_FadingCinematicType;

    private SkillHandlerType m_CollectionHandlerType;

    /// <summary>
    /// A lifetime from the component of 0 or more is used as given.
    /// </summary>
    private float m_LifeTime = 0.0f;

    public State_IdleDropObject(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
        LogicComponent_DropObject logicComponent = m_Logic as LogicComponent_DropObject;
        // Only a negative component lifetime falls back to the default constant.
        m_LifeTime = logicComponent.LifeTime < 0.0f ? GameConstants.DropObjectLifeTime : logicComponent.LifeTime;

        Data_DropObject data_DropObject = (Data_DropObject)m_Logic.Data;
        if (!data_DropObject.IsPermenent)
        {
            // 0.0f 이하의 값이 넘어오면 기본 생존시간으로 결정한다
            
            m_DurationTimer = new GameTimer(m_LifeTime);

        }
        
        m_FadingCinematicType = data_DropObject.FadeCinematicType;
        m_CollectionHandlerType = data_DropObject.CollectionHandler;


        // 소멸 시간 - Pop시간
        if (m_FadingCinematicType != CinematicType.None)
        {
            // The fade starts early enough to finish as the lifetime ends. Example: a lifetime of
            // 10 with a 1.5 cinematic starts the fade at 8.5.
            float time = m_LifeTime - VisualConstants.CinematicDuration[(int)m_FadingCinematicType];
            m_FadingTimer = new GameTimer(time);
        }
        
    }

    public override void Update()
    {
        // 소멸 연출 시점이 되면 연출 메시지를 보냄
        if (m_FadingTimer != null && m_FadingTimer.Update(GameConstants.FixedTimeStep))
            m_Logic.Send(new MessageCinematic(m_FadingCinematicType));

        // 소멸되기까지 시간이 끝나면 Removing으로 전이
        if (m_DurationTimer != null && m_DurationTimer.Update(GameConstants.FixedTimeStep))
        {
            // Returning here means the expiring item is not offered for pickup on the same tick.
            m_Logic.Transition(ObjectState.Removing);
            return;
        }
        


        // Both lists are limited to the pickup distance.
        List<LogicComponent> alivePlayerObjects = m_ObjectManager.FindObjectInRange(OwnerType.Player, m_Logic, 
                                                        GameConstants.DropObjectPickUpDistance, false);
        List<LogicComponent> aliveEnemyObjects = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, m_Logic, 
                                                        GameConstants.DropObjectPickUpDistance, false);

        // With auto-eat on, every tick delivers the item to the current PC without any range
        // check, and the update ends there.
        if (GameConstants.IsAutoEatDropObject)
        {
            LogicComponent logicComponent = m_ObjectManager.CurrentPC;
            
            m_Logic.Send(new MessageSkillHandler(m_CollectionHandlerType, 
                new Target(logicComponent)));
            m_Logic.Send(new MessageCollect(logicComponent, m_Logic as LogicComponent_DropObject));
            
            m_Logic.Transition(ObjectState.CollectionCinematic);
            return;
        }

        // 만약 지금 현재 조종하고 있는 캐릭터라면 Pickup함
        foreach (LogicComponent logicComponent in alivePlayerObjects)
        {            
            // Players in range are checked before enemies, and only the currently controlled
            // reservable character can collect.
            if (logicComponent.Type == ObjectType.ReservableUnit && logicComponent == m_ObjectManager.CurrentPC)
            {
                m_Logic.Send(new MessageSkillHandler(m_CollectionHandlerType, 
                    new Target(logicComponent)));
                m_Logic.Send(new MessageCollect(logicComponent, m_Logic as LogicComponent_DropObject));
                
                m_Logic.Transition(ObjectState.CollectionCinematic);

                return;

            }
        }

        foreach (LogicComponent logicComponent in aliveEnemyObjects)
        {
            // The cast to Data_Unit is guarded by the type check.
            if (logicComponent.Data.Type >= ObjectType.Unit)
            {
                Data_Unit logicCharacter = (Data_Unit)logicComponent.Data;
                if (logicCharacter != null && logicCharacter.IsPickupDropObject)
                {
                    // An enemy whose death has already been processed cannot collect. OnCollect
                    // notifies a living collector's AI.
                    if (!logicComponent.IsProcessedDead)
                    {
                    m_Logic.Send(new MessageSkillHandler(m_CollectionHandlerType, 
                        new Target(logicComponent)));
                        
                        m_Logic.Transition(ObjectState.CollectionCinematic);
                        m_Logic.Send(new MessageCollect(logicComponent, m_Logic as LogicComponent_DropObject));
                        logicComponent.AI.OnCollect();
                    }
                    // The loop stops at the first enemy allowed to pick up, even a dead one, so
                    // later enemies are not tried.
                    break;
                }
            }
        }
    }

    public override void Exit()
    {
        // Nulling the timers makes a later Enter rebuild them from scratch.
        m_DurationTimer = null;
        m_FadingTimer = null;
    }
}
