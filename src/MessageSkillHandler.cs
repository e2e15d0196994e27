/*
 * Carries a skill handler request. The targeted constructor leaves Buff null. The buff constructor
 * instead gives an invalid-position Target and no information message, so receivers must check
 * which fields are set.
 */
using UnityEngine;

public class MessageSkillHandler : Message
{
    public SkillHandlerType HandlerType;
    
    public Target Target;
    
    public Message InformationMessage;
    
    // for status condition.
    public Buff Buff;
    
    public MessageSkillHandler(SkillHandlerType handlerType, Target target, Message informationMessage = null)
    {
        HandlerType = handlerType;
        Target = target;
        InformationMessage = informationMessage;

        // for status condition.
        Buff = null;        
    }

    // var for status condition.
    public MessageSkillHandler(SkillHandlerType handlerType, Buff buff)
    {
        HandlerType = handlerType;
        // for status condition.
        Target = new Target(LogicalVector2.InvalidValue);
        InformationMessage = null;
        
        Buff = buff;
    }
}
