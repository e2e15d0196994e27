/*
 * Plays a drop object's creation cinematic. Enter sends the data's creation cinematic type and
 * times it with CinematicDuration at that type's index. Update moves the object to InField once
 * the timer reports done.
 */
using UnityEngine;

public class State_CreationCinematic : IObjectState
{
    private GameTimer m_Timer;

    public State_CreationCinematic(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
        Data_DropObject data_DropObject = (Data_DropObject)m_Logic.Data;
        
        // 요정이 날아간다
        m_Logic.Send(new MessageCinematic(data_DropObject.CreationCinematicType));
        
        m_Timer = new GameTimer(VisualConstants.CinematicDuration[(int)data_DropObject.CreationCinematicType]);
    }
    
    public override void Update()
    {
        // 끝나면 InField로 넘어감
        if (m_Timer.Update(GameConstants.FixedTimeStep))
            m_Logic.Transition(ObjectState.InField);
    }
    
    public override void Exit()
    {
    }
}
