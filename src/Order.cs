/*
 * Command value with a type, an index and a target. Construction stamps it with
 * TriggerManager.TickCount and the target object's ObjectIndex, or -1 when the target is only a
 * position. Equals compares Type, Target and Index only, so orders from different ticks can still
 * be equal.
 */
using System;

using UnityEngine;

public struct Order
{
	public OrderType	Type;    // 트리거 발동 해야하는 명령인가?
	public int			Index;
	public Target		Target;  // 명령 완성 대상
	public int			Tick;
	public int			ObjectIndex; // 명령 유효 대상(PC, Enemy, Boss)
	
	public Order(OrderType type, Target target){
		Type		= type;
		Index		= 0;
		Target		= target;
		Tick		= TriggerManager.TickCount;
		
		ObjectIndex = -1;
		if(target.Object != null)
			ObjectIndex	= target.Object.ObjectIndex;
	}
	
	public Order(OrderType type, int index, Target target){
		Type		= type;
		Index		= index;
		Target		= target;
		Tick		= TriggerManager.TickCount;
		
		ObjectIndex = -1;
		if(target.Object != null)
			ObjectIndex = target.Object.ObjectIndex;
	}
	
	/// <summary>
	/// Empty order aimed at the invalid position, so its ObjectIndex is -1.
	/// </summary>
	public static Order None = new Order(OrderType.None, new Target(LogicalVector2.InvalidValue));
	
	public bool Equals(Order otherOrder)
	{
		if(Type != otherOrder.Type)
			return false;
		
		if(!Target.Equals(otherOrder.Target))
			return false;
		
		if(Index != otherOrder.Index)
			return false;
		
		return true;
	}
}
