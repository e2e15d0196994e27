/*
 * Exit step that moves straight on to ReservedState. Exit then sends the tagging-out message as
 * the object leaves.
 */
using UnityEngine;

/// <summary>
/// 퇴장 연출
/// </summary>
public class State_TaggingOut : IObjectState
{    
    public State_TaggingOut(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
        // 사실 의미없음. Exit에서 체인지.
        m_Logic.Transition(ObjectState.ReservedState);
    }
    
    public override void Update()
    {
    }
    
    public override void Exit()
    {
        m_Logic.Send(new MessageTaggingOut());
    }
}
