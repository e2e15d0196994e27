/*
 * Points either at an object or at a fixed logical position. AvailablePosition follows the
 * object's current position whenever an object is set.
 */
using System;


using UnityEngine;
public struct Target
{
	public LogicComponent	Object;
	public LogicalVector2	Position;
	
	public Target(LogicComponent obj)
	{
		Object 		= obj;
		Position	= LogicalVector2.InvalidValue;
	}
	
	public Target(LogicalVector2 position)
	{
		Position 	= position;
		Object 		= null;
	}
	
	/// <summary>
	/// No object and the invalid position.
	/// </summary>
	public static Target None = new Target((LogicComponent)null);

	public LogicalVector2 AvailablePosition
	{
		get
		{
			if(Object == null)
			{
				return Position;
			}
			else
			{
				return Object.Position;
			}
		}
	}

	public bool Equals(Target otherTarget)
	{
		// Objects must be the very same instance, not merely equal.
		if(!System.Object.ReferenceEquals(Object, otherTarget.Object))
			return false;
		
		if(!Position.Equals(otherTarget.Position))
			return false;
		
		return true;
	}
}
