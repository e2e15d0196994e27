/*
 * Wraps a pooled visual effect in a host object: Init takes an instance from the pool by prefab
 * name, parents it here and starts its animation through Rewind. Each frame Update mirrors the
 * host on X to follow the owner's left or right facing, and for non-looping animations removes the
 * effect once playback stops. Remove returns the instance to the pool before destroying the host,
 * and NeedToRemove reports that this happened.
 */
using UnityEngine;
public class Effect : MonoBehaviour
{
	private int m_SlotIndex;

	private Animation m_Animation;

	private bool m_AutoRemove;

	private bool m_NeedToRemove;

	private string m_EffectName;

	private GameObject m_Effect;

	private LogicComponent m_OwnerLC;
    
    /// <summary>
    /// Starts as Back, so the first Update with an owner facing Left or Right applies the mirror.
    /// </summary>
    private ObjectDirection m_OwnerLastDirection = ObjectDirection.Back;

	public LogicComponent OwnerLC { set { m_OwnerLC = value; } }

	public bool NeedToRemove { get { return m_NeedToRemove; } }
	
	public int SlotIndex { get { return m_SlotIndex; } }
	
	public string EffectName { get { return m_EffectName; } }

	public void Init(int slotIndex, string effectName)
	{
		m_SlotIndex = slotIndex;
		
		m_EffectName = effectName;

		m_Effect = ObjectPool.GetByPrefabName(effectName, true);
		
		m_Effect.transform.parent = transform;
		m_Effect.transform.localPosition = new Vector3(0,0,0);
        m_Effect.transform.localScale = Vector3.one;

        m_Animation = m_Effect.GetComponentInChildren<Animation>();

        // Without an Animation the effect never auto-removes and stays until Remove or Return is
        // called.
        if (m_Animation == null)
        {
            m_NeedToRemove = false;
            return;
        }
		
		if (m_Animation.wrapMode != WrapMode.Loop)
		{
			m_AutoRemove = true;	
		}

		Rewind();
	}

	void Update()
	{
		if (m_Effect != null && m_Animation != null)
		{
			if (m_OwnerLC != null && m_OwnerLastDirection != m_OwnerLC.Direction)
			{
				m_OwnerLastDirection = m_OwnerLC.Direction;

				switch (m_OwnerLastDirection)
				{
				case ObjectDirection.Left :
					gameObject.transform.localScale = new Vector3(-1,1,1);
					break;
				case ObjectDirection.Right :
					gameObject.transform.localScale = new Vector3(1,1,1);
					break;
				}
			}

			if (m_AutoRemove)
			{
				if (!m_Animation.isPlaying)
				{
					m_NeedToRemove = true;
					Remove();
				}
			}
		}
	}

	public void Rewind()
	{
		if (m_Animation != null)
		{
			AnimationState findstate = m_Animation[VisualConstants.AnimationIDString[(int)AnimationID.SFX_REWIND]];
			if (findstate != null)
			{
				// Layer 1 lets the rewind clip keep playing when WAIT is played next, since Play
				// in its default mode only stops clips on the same layer.
				findstate.layer = 1;
			}

			m_Animation.Stop();

			if (findstate != null)
			{
				m_Animation.Play(VisualConstants.AnimationIDString[(int)AnimationID.SFX_REWIND]);
			}

			if (m_Animation.GetClip(VisualConstants.AnimationIDString[(int)AnimationID.WAIT]) != null)
			{
				m_Animation.Play(VisualConstants.AnimationIDString[(int)AnimationID.WAIT]);
			}
			else
			{
				m_Animation.Play();
			}
		}
	}

	public void Remove()
	{
		Return();

		GameObject.Destroy(gameObject);
	}

	public void Return()
	{
		if (m_Effect != null && m_Effect.active)
		{
			ObjectPool.Return(m_Effect);
			
			m_Effect = null;
			
			m_Animation = null;

			m_SlotIndex = -1;
		}
	}
}
