/*
 * Entry step that moves straight on to InField. Exit then sends the tagging-in message with the
 * object's position at that moment.
 */
using UnityEngine;

/// <summary>
/// 진입 연출
/// </summary>
public class State_TaggingIn : IObjectState
{ 
    public State_TaggingIn(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
        // 사실 의미없음. Exit에서 체인지.
        m_Logic.Transition(ObjectState.InField);
    }
    
    public override void Update()
    {
    }
    
    public override void Exit()
    {
        m_Logic.Send(new MessageTaggingIn(m_Logic.Position));
    }
}
