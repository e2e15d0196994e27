/*
 * Owns every logical object on the stage. CreateObject builds a GameObject under the stage,
 * initialises and registers its LogicComponent, and files it in a master list, a per-type list, a
 * per-owner list and the owning Player; RemoveObject and ChangeObjectOwner keep those collections
 * in step. Awake must run first to build the enum-indexed lists and hand this manager to AI,
 * IObjectState and Player through static fields. Each LogicUpdate updates players, rebuilds a
 * table of squared distances between every object pair, updates objects, clears a stale target,
 * reassigns Z order and advances the tag timer. Range and rectangle queries read the per-owner
 * lists, and ChangePC swaps the controlled reservable unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectManager : MonoBehaviour, ILogicalObject
{
	/// <summary>
	/// Static counter reset to zero in Awake; nothing else in this class reads or changes it.
	/// </summary>
	public static int ObjectCountIndex = 0;

	GameObject m_Stage; 

	List<LogicComponent> m_ObjectList;
	List<Player> m_PlayerList;

	/// <summary>
	/// Indexed by casting ObjectType and OwnerType to int; Awake creates one inner list per enum
	/// value up to Count.
	/// </summary>
	List<List<LogicComponent>> m_ObjectListByType;
	List<List<LogicComponent>> m_ObjectListByOwner;

	LogicComponent m_CurrentPC;
	LogicComponent m_LastTarget;
	/// <summary>
	/// Index of m_CurrentPC in PCList; it starts at 0, matching the first reservable unit
	/// CreateObject adds, as long as that list keeps its order.
	/// </summary>
	int m_CurrentPCIndex;

	public LogicComponent LastTarget { get{ return m_LastTarget; } set{ m_LastTarget = value; } }

	TriggerManager m_TriggerManager;
	GameTimer	m_TagTimer;
	public GameTimer TagTimer { get{ return m_TagTimer; } }

	/// <summary>
	/// Key is MakeObjectPairIndex(a, b), value is squared distance; rebuilt at the start of every
	/// LogicUpdate.
	/// </summary>
	Dictionary<uint, float> m_DistanceTable = new Dictionary<uint, float>();
	List<MeleeSlot> m_PlayerSlots = new List<MeleeSlot>();

	public GameObject Stage { set { m_Stage = value; } }
	public LogicComponent CurrentPC{ get{ return m_CurrentPC; } }
	/// <summary>
	/// Returns the same unit as CurrentPC.
	/// </summary>
	public LogicComponent TargetPCUnit { get{ return m_CurrentPC; } }
	public List<LogicComponent> PCList { get{ return m_ObjectListByType[(int)ObjectType.ReservableUnit]; } }
	public List<LogicComponent> DropObjectList { get{ return m_ObjectListByType[(int)ObjectType.DropObject]; } }
	public List<LogicComponent> PlayerUnitList { get{ return m_ObjectListByOwner[(int)OwnerType.Player]; } }
	public List<LogicComponent> NPCList { get{ return m_ObjectListByOwner[(int)OwnerType.NPC]; } }
	public List<LogicComponent> EnemyList { get{ return m_ObjectListByOwner[(int)OwnerType.Enemy]; } }
	public List<LogicComponent> ObjectList { get{ return m_ObjectList; } } 
	public List<Player> PlayerList { get{ return m_PlayerList; } } 
	public List<MeleeSlot> PlayerSlotList { get{ return m_PlayerSlots; } }

	void Awake()
	{
		ObjectCountIndex = 0;
		m_TriggerManager = TriggerManager.Instance;

		m_ObjectList = new List<LogicComponent>();
		m_ObjectListByType = new List<List<LogicComponent>>();
		for ( int i = 0; i < (int)ObjectType.Count; ++i )
		{
			m_ObjectListByType.Add(new List<LogicComponent>());
		}

		m_ObjectListByOwner = new List<List<LogicComponent>>();
		for ( int i = 0; i < (int)OwnerType.Count; ++i )
		{
			m_ObjectListByOwner.Add(new List<LogicComponent>());
		}

		m_TagTimer = new GameTimer(GameConstants.TagCooltime);
		m_TagTimer.Update(GameConstants.TagCooltime);

		// Indexed by (int)OwnerType everywhere, so this order must match that enum; the NPC slot
		// is null and every lookup checks for null.
		m_PlayerList = new List<Player>();
		m_PlayerList.Add(new Player_PC());
		m_PlayerList.Add(null); //null for NPC
		m_PlayerList.Add(new Player_Enemy());

		m_PlayerSlots = new List<MeleeSlot>();

		// Static back-references that those classes use to reach this manager.
		AI.m_ObjectManager = this;
		IObjectState.m_ObjectManager = this;
		Player.m_ObjectManager = this;
	}	

	void Start()
	{
	}
	
	/// <summary>
	/// Returns null when no object data exists for objectID; a missing profile is passed on as
	/// null. Stage must have been set first, since the new object is parented to it.
	/// </summary>
	public LogicComponent CreateObject(int objectID, LogicalVector2 position, OwnerType owner, ObjectDirection direction, int level = 1)
	{
		Profile_PC	profile = ProfileDB.FindPCProfile(objectID);
		Data_Object	data = DataDB.FindObjectData(objectID);

		if ( data == null )
		{
			Debug.Log("Data not found: " + objectID);
			return null;
		}

		GameObject go = new GameObject();
		go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		go.transform.parent		= m_Stage.transform;
		go.transform.position	= position.ToScreenPosition();

		// Init runs before Register, and Direction is set afterwards.
		LogicComponent lc = LogicComponent.Create(data.Type, go);
		lc.Init(profile, data, position, owner, level);
		lc.Register(m_TriggerManager);
		lc.Direction = direction;

		go.name	= data.name;

		m_ObjectList.Add(lc);
		m_ObjectListByType[(int)data.Type].Add(lc);
		m_ObjectListByOwner[(int)lc.Owner].Add(lc);
		
		// The first reservable unit becomes the current PC; later ones start in TaggingOut.
		if ( data.Type == ObjectType.ReservableUnit )
		{
			if ( m_CurrentPC == null ) m_CurrentPC = lc; 
			else lc.Transition(ObjectState.TaggingOut);
		}

		if ( m_PlayerList[(int)owner] != null )
		{
			m_PlayerList[(int)owner].AddObject(lc);
		}

		// Notified last, so listeners see the object already in every list.
		m_TriggerManager.OnCreateObject(lc);

		return lc;
	}

	/// <summary>
	/// Expects a VisualComponent on the object. The mesh and HP bar are detached before being
	/// returned to the pool, so destroying the object does not destroy them with it.
	/// </summary>
	public void RemoveObject(LogicComponent lc)
	{
		VisualComponent vc = lc.gameObject.GetComponent<VisualComponent>();
		if ( vc.Mesh != null )
		{
			vc.Mesh.transform.parent = null;
			ObjectPool.Return(vc.Mesh);
		}

		if ( vc.HPBar != null )
		{
			vc.HPBar.transform.parent = null;
			ObjectPool.Return(vc.HPBar);
		}

		m_ObjectList.Remove(lc);
		m_ObjectListByType[(int)lc.Type].Remove(lc);
		m_ObjectListByOwner[(int)lc.Owner].Remove(lc);
		if ( m_PlayerList[(int)lc.Owner] != null )
		{
			m_PlayerList[(int)lc.Owner].RemoveObject(lc);
		}

		// Clears LastTarget so it never refers to a destroyed object.
		if ( m_LastTarget == lc ) m_LastTarget = null;

		Destroy(lc.gameObject);
	}

	/// <summary>
	/// Returns early when the owner is unchanged. Only the owner list and Player move; the type
	/// list stays as is, and the message carries both the old and the new owner.
	/// </summary>
	public void ChangeObjectOwner(LogicComponent lc, OwnerType newOwner)
	{
		OwnerType prevOwner = lc.Owner;
		if ( lc.Owner == newOwner ) return;

		m_ObjectListByOwner[(int)lc.Owner].Remove(lc);
		if ( m_PlayerList[(int)lc.Owner] != null )
		{
			m_PlayerList[(int)lc.Owner].RemoveObject(lc);
		}

		lc.Owner = newOwner;

		m_ObjectListByOwner[(int)lc.Owner].Add(lc);
		if ( m_PlayerList[(int)lc.Owner] != null )
		{
			m_PlayerList[(int)lc.Owner].AddObject(lc);
		}

		MessageOwnerChange msg = new MessageOwnerChange(prevOwner, newOwner, lc);
		m_TriggerManager.Send(msg);
	}

	public GameObject CreatePlane(string textureName)
	{
		return null;
	}

	/// <summary>
	/// Needs a current PC. While the tag timer is enabled, a swap is only allowed if the current PC
	/// is dead. It also fails for the current index, an out-of-range index, a live but unorderable
	/// current PC, or a null, dead or unorderable target. Example: with three units, current 0 and
	/// ChangePC(2) allowed, unit 0 goes to TaggingOut, unit 2 takes its position and direction,
	/// enters TaggingIn, and the timer restarts.
	/// </summary>
	public bool ChangePC(int index)
	{
		if ( m_TagTimer.Enabled )
		{
			if ( m_CurrentPC.IsAlive ) 
			{
				return false;
			}
		}

		List<LogicComponent> pcList = PCList;
		
		if ( m_CurrentPCIndex == index || index < 0 || index >= pcList.Count )
			return false;

		if ( m_CurrentPC.IsAlive && !m_CurrentPC.IsOrderable ) 
		{
			return false;
		}

		if ( pcList[index] == null || !pcList[index].IsAlive || !pcList[index].IsOrderable )
		{
			return false;
		}

		// Captured before the outgoing unit transitions, so the incoming unit appears exactly
		// where the outgoing one stood.
		LogicalVector2 pos = pcList[m_CurrentPCIndex].Position;
		ObjectDirection dir = pcList[m_CurrentPCIndex].Direction;

		pcList[m_CurrentPCIndex].Transition(ObjectState.TaggingOut);

		m_CurrentPCIndex = index;
		m_CurrentPC = pcList[m_CurrentPCIndex];
		m_CurrentPC.Position = pos;		
		m_CurrentPC.Direction = dir;
		m_CurrentPC.Transition(ObjectState.TaggingIn);
		
		m_TagTimer.Start();

		return true;
	}

	/// <summary>
	/// Linear search by ObjectIndex; returns the first match or null.
	/// </summary>
	public LogicComponent FindObjectByObjectID(int id)
	{
		foreach ( LogicComponent lc in m_ObjectList )
		{
			if ( lc.ObjectIndex == id )
			{
				return lc;
			}
		}
		return null;
	}

	public void LogicUpdate()
	{
		foreach ( Player player in m_PlayerList )
		{
			if ( player != null ) player.LogicUpdate();
		}

		// calculate distance
		m_DistanceTable.Clear();

		// Each unordered pair is computed once and stored under both key orders, so n objects give
		// n(n-1) entries (4 objects: 6 pairs, 12 entries). Dictionary.Add throws on a duplicate
		// key, so ObjectIndex values must stay distinct in their low 16 bits. No entry is made for
		// an object paired with itself.
		for ( int i = 0; i < m_ObjectList.Count; ++i )
		{
			LogicComponent lc1 = m_ObjectList[i];
			for ( int j = i + 1; j < m_ObjectList.Count; ++j )
			{
				LogicComponent lc2 = m_ObjectList[j];
				float sqrDist = LogicalVector2.CalcSqrDistance(lc1.Position, lc2.Position);
				m_DistanceTable.Add(MakeObjectPairIndex(lc1.ObjectIndex, lc2.ObjectIndex), sqrDist);
				m_DistanceTable.Add(MakeObjectPairIndex(lc2.ObjectIndex, lc1.ObjectIndex), sqrDist);
			}
		}

		// Objects update after the table is built, so the table holds positions from before this
		// tick's object updates.
		foreach ( LogicComponent lc in m_ObjectList )
		{
			lc.LogicUpdate();
		}

		if ( m_LastTarget != null && !m_LastTarget.IsTargetable )
		{
			m_LastTarget = null;
		}

		SortZOrder();

		// Advanced by one fixed step per logic tick.
		m_TagTimer.Update(GameConstants.FixedTimeStep);
	}

	/// <summary>
	/// Inactive objects get ZOrder 10000, 10001 and so on, in list order. Active objects split into
	/// floor-laid and other groups, and each group is numbered from 0 on its own.
	/// </summary>
	public void SortZOrder()
	{
		int unorderedLayerIndex = 10000;

		List<LogicComponent> sortList = new List<LogicComponent>();
		List<LogicComponent> lowList = new List<LogicComponent>();

		foreach ( LogicComponent lc in m_ObjectList )
		{
			if ( lc.gameObject.active )
			{
				if ( !lc.Data.IsLaidOnFloor )
					sortList.Add(lc);
				else
					lowList.Add(lc);
			} 
			else
			{
				lc.ZOrder = unorderedLayerIndex++;
			}
		}

		SortZOrder(sortList);
		SortZOrder(lowList);
	}

	/// <summary>
	/// Sorts by descending y, then descending x, and numbers the result from 0. Example: y values
	/// 3, 7, 5 get ZOrder 2, 0, 1.
	/// </summary>
	void SortZOrder(List<LogicComponent> list)
	{
		list.Sort(
		delegate(LogicComponent lc1, LogicComponent lc2)
		{
			if ( lc1.Position.y > lc2.Position.y ) return -1;
			else if ( lc1.Position.y < lc2.Position.y ) return 1;
			else
			{
				if ( lc1.Position.x > lc2.Position.x ) return -1;
				else if ( lc1.Position.x < lc2.Position.x ) return 1;
				else return 0;
			}
		}
		);

		for ( int i = 0; i < list.Count; ++i )
		{
			list[i].ZOrder = i;
		}
	}

	/// <summary>
	/// Returns the squared distance from the last LogicUpdate, or -1 when the pair is absent: the
	/// same object twice, an object created since then, or before the first update.
	/// </summary>
	public float GetObjectDistance(int index1, int index2)
	{
		uint id = MakeObjectPairIndex(index1, index2);
		float ret = 0.0f;
		if ( m_DistanceTable.TryGetValue(id, out ret) ) 
		{
			return ret;
		}
		return -1.0f;
	}

	/// <summary>
	/// Puts index1's low 16 bits in the high half and index2's in the low half, so order matters:
	/// (1, 2) gives 65538 and (2, 1) gives 131073. Indices that differ by a multiple of 65536 share
	/// a key.
	/// </summary>
	static public uint MakeObjectPairIndex( int index1, int index2 )
	{
		return ((uint)(index1 & 65535) << 16 | (uint)index2 & 65535);
	}

	/// <summary>
	/// Computes fresh squared distances and keeps targetable objects strictly inside the radius,
	/// keyed by squared distance.
	/// </summary>
	public OrderedList<LogicComponent> FindObjectInRange(OwnerType targetOwner, LogicalVector2 center, float radius)
	{
		OrderedList<LogicComponent> ret = new OrderedList<LogicComponent>();

		float maxSqrDist	= radius * radius;

		foreach ( LogicComponent lc2 in m_ObjectListByOwner[(int)targetOwner] )
		{
			if ( !lc2.IsTargetable ) continue;

			float dist = LogicalVector2.CalcSqrDistance(center, lc2.Position);
			if ( dist < maxSqrDist && dist >= 0.0f )
			{
				ret.Add(dist, lc2);
			}
		}
		return ret;
	}

	/// <summary>
	/// Reads the distance table, so results reflect positions from the start of the last
	/// LogicUpdate. Pairs missing from the table return -1 and are dropped by the dist &gt;= 0
	/// test.
	/// </summary>
	public OrderedList<LogicComponent> FindObjectInRange(OwnerType targetOwner, LogicComponent centerLC, float radius, bool ignoreUntargetable = true)
	{
		OrderedList<LogicComponent> ret = new OrderedList<LogicComponent>();
		
		float maxSqrDist	= radius * radius;
		
		foreach ( LogicComponent lc2 in m_ObjectListByOwner[(int)targetOwner] )
		{
			if ( ignoreUntargetable && !lc2.IsTargetable ) continue;
			if ( lc2 == centerLC ) continue;
			
			float dist = GetObjectDistance(centerLC.ObjectIndex, lc2.ObjectIndex);
			if ( dist < maxSqrDist && dist >= 0.0f )
			{
				ret.Add(dist, lc2);
			}
		}
		return ret;
	}

	/// <summary>
	/// Adds each hit to the caller's blackList, so sharing one dictionary across calls returns each
	/// object at most once. The centre object is excluded because its own pair is never in the
	/// table.
	/// </summary>
	public OrderedList<LogicComponent> FindObjectInRange(OwnerType targetOwner, LogicComponent centerLC, float radius, Dictionary<int, bool> blackList, bool ignoreUntargetable = true)
	{
		OrderedList<LogicComponent> ret = new OrderedList<LogicComponent>();
		
		float maxSqrDist	= radius * radius;
		
		foreach ( LogicComponent lc2 in m_ObjectListByOwner[(int)targetOwner] )
		{
			if ( ignoreUntargetable && !lc2.IsTargetable ) continue;
			if ( blackList.ContainsKey(lc2.ObjectIndex) ) continue;
			
			float dist = GetObjectDistance(centerLC.ObjectIndex, lc2.ObjectIndex);
			if ( dist >= 0.0f && dist < maxSqrDist )
			{
				ret.Add(dist, lc2);
				blackList.Add(lc2.ObjectIndex, true);
			}
		}
		return ret;
	}

	/// <summary>
	/// Same as the first overload, but it also skips and records blacklisted objects.
	/// </summary>
	public OrderedList<LogicComponent> FindObjectInRange(OwnerType targetOwner, LogicalVector2 center, float radius, Dictionary<int, bool> blackList)
	{
		OrderedList<LogicComponent> ret = new OrderedList<LogicComponent>();

		float maxSqrDist	= radius * radius;

		foreach ( LogicComponent lc2 in m_ObjectListByOwner[(int)targetOwner] )
		{
			if ( !lc2.IsTargetable ) continue;
			if ( blackList.ContainsKey(lc2.ObjectIndex) ) continue;
			
			float dist = LogicalVector2.CalcSqrDistance(center, lc2.Position);
			if ( dist < maxSqrDist )
			{
				ret.Add(dist, lc2);
				blackList.Add(lc2.ObjectIndex, true);
			}
		}
		return ret;
	}

	/// <summary>
	/// Orders the corners, so either diagonal works, with top being the smaller y. Bounds are
	/// inclusive. Example: (5, 8) and (1, 2) give left 1, right 5, top 2, bottom 8. Hits are added
	/// to blackList.
	/// </summary>
	public List<LogicComponent> FindObjectInRect(OwnerType targetOwner, LogicalVector2 leftTop, LogicalVector2 rightBottom, Dictionary<int, bool> blackList)
	{
		float left = leftTop.x < rightBottom.x ? leftTop.x : rightBottom.x;
		float right = leftTop.x < rightBottom.x ? rightBottom.x : leftTop.x;
		float top = leftTop.y < rightBottom.y ? leftTop.y : rightBottom.y;
		float bottom = leftTop.y < rightBottom.y ? rightBottom.y : leftTop.y;

		List<LogicComponent> ret = new List<LogicComponent>();
		
		foreach ( LogicComponent lc2 in m_ObjectListByOwner[(int)targetOwner] )
		{
			if ( !lc2.IsTargetable ) continue;
			if ( blackList.ContainsKey(lc2.ObjectIndex) ) continue;
			
			LogicalVector2 pos = lc2.Position;
			if ( pos.x >= left &&
			     pos.y >= top &&
			     pos.x <= right &&
			     pos.y <= bottom 			     
			     ) 
			{
				ret.Add(lc2);
				blackList.Add(lc2.ObjectIndex, true);
			}
		}

		return ret;
	}

	public List<LogicComponent> FindObjectInRect(OwnerType targetOwner, LogicalRect rect, Dictionary<int, bool> blackList)
	{
		return FindObjectInRect(targetOwner, rect.LeftTop, rect.RightBottom, blackList);
	}

	/// <summary>
	/// Same rectangle test without a blacklist.
	/// </summary>
	public List<LogicComponent> FindObjectInRect(OwnerType targetOwner, LogicalVector2 leftTop, LogicalVector2 rightBottom)
	{
		float left = leftTop.x < rightBottom.x ? leftTop.x : rightBottom.x;
		float right = leftTop.x < rightBottom.x ? rightBottom.x : leftTop.x;
		float top = leftTop.y < rightBottom.y ? leftTop.y : rightBottom.y;
		float bottom = leftTop.y < rightBottom.y ? rightBottom.y : leftTop.y;
		
		List<LogicComponent> ret = new List<LogicComponent>();
		
		foreach ( LogicComponent lc2 in m_ObjectListByOwner[(int)targetOwner] )
		{
			if ( !lc2.IsTargetable ) continue;
			
			LogicalVector2 pos = lc2.Position;
			if ( pos.x >= left &&
			    pos.y >= top &&
			    pos.x <= right &&
			    pos.y <= bottom 			     
			     ) 
			{
				ret.Add(lc2);
			}
		}
		
		return ret;
	}
	
	public List<LogicComponent> FindObjectInRect(OwnerType targetOwner, LogicalRect rect)
	{
		return FindObjectInRect(targetOwner, rect.LeftTop, rect.RightBottom);
	}
}
