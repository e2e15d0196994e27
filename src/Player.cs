/*
 * Keeps one side's list of logic components, with virtual add, remove and update hooks for
 * subclasses to override; the static manager field is shared by every instance.
 */
using System.Collections.Generic;

public abstract class Player : ILogicalObject
{
    public static ObjectManager m_ObjectManager;
    protected List<LogicComponent> m_ObjectList;
    
    public Player()
    {
        m_ObjectList = new List<LogicComponent>();
    }

    #region Core

    public virtual void AddObject(LogicComponent lc)
    {
        m_ObjectList.Add(lc);
    }

    public virtual void RemoveObject(LogicComponent lc)
    {
        m_ObjectList.Remove(lc);
    }

    public virtual void LogicUpdate()
    {
    }

    #endregion
}
