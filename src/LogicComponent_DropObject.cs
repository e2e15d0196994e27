/*
 * Dropped-object logic that adds a grade and a lifetime; the lifetime is -1 until set.
 */
using UnityEngine;

public class LogicComponent_DropObject : LogicComponent
{
	protected int m_Grade;
	protected float m_LifeTime = -1;

	public int Grade { get { return m_Grade; } set { m_Grade = value; } }
	public float LifeTime { get { return m_LifeTime; } set { m_LifeTime = value; } }
}
