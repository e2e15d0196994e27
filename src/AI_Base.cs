/*
 * Each logic tick, while the unit is orderable and its order type is None, calls the subclass's
 * Seeking.
 */
using UnityEngine;

public abstract class AI_Base : AI
{
	public AI_Base(LogicComponent lc) : base(lc)
	{
	}

    public override void LogicUpdate()
    {
		if (!m_Logic.IsOrderable)
			return;
		
		switch(m_Logic.Order.Type)
		{
			case OrderType.None:
				Seeking();
				break;
			default:
				break;
		}
	}
	
	public abstract void Seeking();
}
