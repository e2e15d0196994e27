/// <summary>
/// One state of a logic object: Enter when switched in, Update every tick, Exit when left.
/// </summary>
public abstract class IObjectState
{
	/// <summary>
	/// Static, so every state of every object shares one ObjectManager.
	/// </summary>
	public static ObjectManager	m_ObjectManager;
	
	protected LogicComponent m_Logic;
	
	/// <summary>
	/// States are not targetable but are orderable unless a subclass changes that.
	/// </summary>
	protected bool m_IsTargetable = false;
	public bool IsTargetable{
		get{ return m_IsTargetable;}
	}
	
	protected bool m_IsOrderable = true;
	public bool IsOrderable{
		get { return m_IsOrderable; }
	}
	
	//Enter호출 될 때 초기 세팅
	public abstract void Enter();
	//Enter 다음 다음 Update에서 처리
	public abstract void Update();	
	//Exit호출 될 때 초기 세팅	
	public abstract void Exit();
}
