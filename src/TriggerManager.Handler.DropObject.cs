/*
 * Applies the pickup effects of drop objects under ids 233 to 261: money, crystals, booster buffs,
 * tutorial progress and a collection counter on m_GameManager. Here lc is the dropped object and
 * target.Object is the unit that picked it up, and most handlers return early when there is no
 * such unit. Handlers that read Grade cast lc to LogicComponent_DropObject, so they throw
 * InvalidCastException if they run for any other kind of component. Money is drawn at random from
 * a range scaled by grade and then multiplied by GlobalVariables.CoinDoubler.
 */
using UnityEngine;

public partial class TriggerManager : MessageHandler, ILogicalObject
{
    public void InitSkillHandler_DropObject()
    {
        // Id 261 is mapped to an empty handler.
        m_SkillHandlerDelegates[261] = SkillHandler_DoNothing;
        m_SkillHandlerDelegates[245] = SkillHandler_TutorialMove;          
        m_SkillHandlerDelegates[233] = SkillHandler_CollectCash;          
        m_SkillHandlerDelegates[234] = SkillHandler_CollectSack;          
        m_SkillHandlerDelegates[235] = SkillHandler_CollectGold;          
        m_SkillHandlerDelegates[236] = SkillHandler_CollectCrystal;      
        m_SkillHandlerDelegates[237] = SkillHandler_BoosterMov;
        m_SkillHandlerDelegates[238] = SkillHandler_BoosterAtt;
        m_SkillHandlerDelegates[239] = SkillHandler_BoosterDef;
        m_SkillHandlerDelegates[240] = SkillHandler_BoosterDex;
        m_SkillHandlerDelegates[241] = SkillHandler_BoosterHeal;
        m_SkillHandlerDelegates[242] = SkillHandler_EdibleItems;
        m_SkillHandlerDelegates[243] = SkillHandler_NonEdibleItems;
        m_SkillHandlerDelegates[244] = SkillHandler_CollectFruit;        
    }        
    
    public void SkillHandler_DoNothing(LogicComponent lc, Target target)
    {
    }
    
    public void SkillHandler_TutorialMove(LogicComponent lc, Target target)
    {
        // Progress advances by one on every call, with no target check.
        m_GameManager.m_TutorialProgress++;
    }
    
    public void SkillHandler_CollectCash(LogicComponent lc, Target target)
    {
        if (target.Object == null)
            return;
        
        int grade = ((LogicComponent_DropObject)lc).Grade;
        
        // A grade of 0 or below counts as 1, so such drops still pay the base range.
        if (grade <= 0)
            grade = 1;
        
        int minimum = grade * GameConstants.DropCash_Minimum;
        int maximum = grade * GameConstants.DropCash_Maximum;
        
        // Unity's integer Random.Range excludes the maximum: if the constants were 10 and 20 and
        // grade were 3, amount would fall in 30 to 59.
        int amount = Random.Range(minimum, maximum);
        
        // The doubler is applied after the draw, so a draw of 45 with a doubler of 2 earns 90.
        m_GameManager.EarnMoney(amount * GlobalVariables.CoinDoubler);     
    }
    
    public void SkillHandler_CollectSack(LogicComponent lc, Target target)
    {
        if (target.Object == null)
            return;
        
        int grade = ((LogicComponent_DropObject)lc).Grade;
        
        if (grade <= 0)
            grade = 1;
        
        int minimum = grade * GameConstants.DropSack_Minimum;
        int maximum = grade * GameConstants.DropSack_Maximum;

        // Same grade-scaled draw as cash, using the sack constants.
        int amount = Random.Range(minimum, maximum);        
                    
        m_GameManager.EarnMoney(amount * GlobalVariables.CoinDoubler);       
    }
    
    public void SkillHandler_CollectGold(LogicComponent lc, Target target)
    {    
        if (target.Object == null)
            return;
        
        int grade = ((LogicComponent_DropObject)lc).Grade;
        
        if (grade <= 0)
            grade = 1;
        
        int minimum = grade * GameConstants.DropGold_Minimum;
        int maximum = grade * GameConstants.DropGold_Maximum;
        
        // Same grade-scaled draw, using the gold constants.
        int amount = Random.Range(minimum, maximum);
        
        m_GameManager.EarnMoney(amount * GlobalVariables.CoinDoubler);               
    }
    
    public void SkillHandler_CollectCrystal(LogicComponent lc, Target target)
    {        
        if (target.Object == null)
            return;
        
        int grade = ((LogicComponent_DropObject)lc).Grade;
        
        // Crystals use the grade as is, with no clamp to 1 and no random draw.
        m_GameManager.EarnCrystal(grade);      
    }

    public void SkillHandler_BoosterMov(LogicComponent lc, Target target)
    {    
        if (target.Object == null)
            return;

        Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Booster_Mov);
        // The booster buff goes to the unit that picked the drop up, not to the drop object.
        Buff buff = new Buff(target.Object, buffData);
        
        target.Object.AddBuff(buff);
    }

    public void SkillHandler_BoosterAtt(LogicComponent lc, Target target)
    {    
        if (target.Object == null)
            return;
        
        Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Booster_Att);
        Buff buff = new Buff(target.Object, buffData);
        
        target.Object.AddBuff(buff);
    }

    public void SkillHandler_BoosterDef(LogicComponent lc, Target target)
    {    
        if (target.Object == null)
            return;
        
        Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Booster_Def);
        Buff buff = new Buff(target.Object, buffData);
        
        target.Object.AddBuff(buff);
    }

    public void SkillHandler_BoosterDex(LogicComponent lc, Target target)
    {    
        if (target.Object == null)
            return;
        
        Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Booster_Dex);
        Buff buff = new Buff(target.Object, buffData);
        
        target.Object.AddBuff(buff);
    }

    public void SkillHandler_BoosterHeal(LogicComponent lc, Target target)
    {    
        if (target.Object == null)
            return;
        
        Data_Buff buffData = DataDB.FindBuffData(KeyChain.BUFF_Booster_Heal);
        Buff buff = new Buff(target.Object, buffData);
        
        target.Object.AddBuff(buff);
    }
    
    public void SkillHandler_EdibleItems(LogicComponent lc, Target target)
    {
        int grade = ((LogicComponent_DropObject)lc).Grade;
        
        // Edible items raise the counter by their grade, with no target check.
        m_GameManager.m_SpecificCollectCount += grade;  
    }
    
    public void SkillHandler_NonEdibleItems(LogicComponent lc, Target target)
    {
        // A counter already at zero is left untouched.
        if (m_GameManager.m_SpecificCollectCount == 0)
            return;
        
        int grade = ((LogicComponent_DropObject)lc).Grade;
        
        m_GameManager.m_SpecificCollectCount -= grade;  
        
        // The counter is floored at zero: a count of 3 minus grade 5 gives -2, which becomes 0.
        if (m_GameManager.m_SpecificCollectCount < 0)
            m_GameManager.m_SpecificCollectCount = 0;
    }
    
    public void SkillHandler_CollectFruit(LogicComponent lc, Target target)
    {
        if (target.Object == null)
            return;
        
        int grade = ((LogicComponent_DropObject)lc).Grade;
        
        // A player pickup adds twice the grade, so grade 2 adds 4; a pickup by any other owner
        // subtracts the grade.
        if (target.Object.Owner == OwnerType.Player)
            m_GameManager.m_SpecificCollectCount += grade * 2;  
        else
            m_GameManager.m_SpecificCollectCount -= grade;  
    }
}
