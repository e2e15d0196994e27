/*
 * Plays the collection cinematic for a drop object, then removes it. Enter sends the data's
 * collection cinematic type and sizes the timer from CinematicDuration at that type's index.
 * Update moves the object to Removing once the timer reports done.
 */
using UnityEngine;

public class State_CollectionCinematic : IObjectState
{
    private GameTimer m_Timer;

    public State_CollectionCinematic(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
        Data_DropObject data_DropObject = (Data_DropObject)m_Logic.Data;
        
        // 연출이 있다면 연출을 보냄
        m_Logic.Send(new MessageCinematic(data_DropObject.CollectionCinematicType));
        
        m_Timer = new GameTimer(VisualConstants.CinematicDuration[(int)data_DropObject.CollectionCinematicType]);
        
    }
    
    public override void Update()
    {
        // 끝나면 Removing로 넘어감
        if (m_Timer.Update(GameConstants.FixedTimeStep))
            m_Logic.Transition(ObjectState.Removing);
            
    }
    
    public override void Exit()
    {
    }
}
