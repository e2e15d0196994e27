/*
 * Each tick, an orderable unit either flees or runs the subclass's SpecificUpdate, depending on
 * the inherited fleeing flag. Fleeing issues a Flee order toward a point 100 units past the left
 * or right stage limit. It does so only when the current order is not already Flee, so the
 * destination is chosen once.
 */
using System;
using UnityEngine;
public abstract class AI_Flee : AI{
    public AI_Flee(LogicComponent lc) : base(lc){

    }

    public override void LogicUpdate(){
        if (!m_Logic.IsOrderable)
            return;

        if(m_IsFleeing){
            Flee();
        } else {
            SpecificUpdate();
        }
    }

    public void Flee(){

        if(m_Logic.Order.Type != OrderType.Flee) {

            LogicalVector2 fleeDestination = m_Logic.Position;
            float stageSideLength = (GlobalVariables.StageLimit.z - GlobalVariables.StageLimit.x) / 2.0f;
            
            if(m_Logic.Position.x < stageSideLength){
                fleeDestination.x = GlobalVariables.StageLimit.x - 100.0f;
            } else {
                fleeDestination.x = GlobalVariables.StageLimit.z + 100.0f;
            }
            
            m_Logic.IssueOrder(new Order(OrderType.Flee, new Target(fleeDestination)));
        }
    }

    public abstract void SpecificUpdate();
}
