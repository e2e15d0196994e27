/*
 * One team slot in a character lineup that can hold a CharCell; the player can drag the cell onto
 * another slot or out of the lineup. OnEnable computes the slot's screen rectangle from m_Range.
 * Update then tests the mouse against that rectangle each frame, grows the slot on hover and
 * writes the hovered index into the owning CharViewController. When the drag is released outside
 * the slot, the cell swaps with the hovered slot, leaves the team if more than one member remains,
 * or slides back. ChangeTeamMember and RemoveTeamMember carry each change over to the owner's
 * team.
 */
using UnityEngine;
using System.Collections;

public class CharSlot : LCEventListenerC 
{
	public CharViewController m_UIOwner;
	public bool m_IsEmpty = true;
	public Vector2 m_Range;
	public CharCell m_Cell;
	public int m_SlotIndex;

	/// <summary>
	/// Screen rectangle stored as (minX, maxX, minY, maxY); it is computed in OnEnable and is not
	/// recomputed while the slot stays enabled.
	/// </summary>
	private Vector4 m_OverRange;
	private Vector3 m_OverScale = new Vector3(1f, 1f, 1f);
	private Vector3 m_ExitScale = new Vector3(0.85f, 0.85f, 1.0f);
	private bool m_IsMouseDowned;
	private Vector3 m_PrevMousePos;

	public bool m_IsLocked = true;
	public MeshRenderer m_SlotRenderer;

	public LCButtonC m_BtnUnlock;

	protected void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(this.transform.position, new Vector3(m_Range.x, m_Range.y, 1f));
	}

	public override void OnEvent (int eventID, TouchEventType eventType)
	{
	}

	/// <summary>
	/// Indexes 0, 1 and 2 are unlocked, and other indexes keep their current m_IsLocked. Index 0
	/// returns early, so its renderer and unlock button are left as they are. A locked slot hides
	/// its own renderer, shows the unlock button and sends its cell back to the owner's list.
	/// </summary>
	private void CheckLocked()
	{
		if(m_SlotIndex == 0)
		{
			m_IsLocked = false;
			return;
		}
		else if(m_SlotIndex == 1)
		{
			m_IsLocked = false;
		}
		else if(m_SlotIndex == 2)
		{
			m_IsLocked = false;
		}
		
		this.renderer.enabled        = !m_IsLocked;
		m_BtnUnlock.m_BoxCollider.enabled = m_IsLocked;
		m_BtnUnlock.m_MeshRenderer.enabled = m_IsLocked;

		if(m_IsLocked && m_Cell != null)
		{
			RemoveCell();
		}
	}

	void OnEnable()
	{
		CheckLocked();

		Vector3 minPos = Camera.mainCamera.WorldToScreenPoint(this.transform.position - new Vector3(m_Range.x, m_Range.y, 2f) / 2f);
		Vector3 maxPos = Camera.mainCamera.WorldToScreenPoint(this.transform.position + new Vector3(m_Range.x, m_Range.y, 2f) / 2f);
		m_OverRange = new Vector4(minPos.x, maxPos.x, minPos.y, maxPos.y);

	}

	void Update () 
	{
		// Nothing happens while owner input is disabled or the slot is locked.
		if(m_UIOwner.m_UIOwner.m_InputEnable == false || m_IsLocked == true)
			return;

		// During the tutorial every slot except index 1 only grows to full scale and skips drag
		// handling.
		if(m_UIOwner.m_UIOwner.m_WaitingTutorial && m_SlotIndex != 1)
		{
			this.transform.localScale = Vector3.MoveTowards(this.transform.localScale, m_OverScale, 0.1f);
		}
		else
		{
			// m_IsSelectedCell is set by whichever slot starts a drag, so from then on every slot
			// tracks the hover.
			if(m_UIOwner.m_IsSelectedCell)
			{
				if(	Input.mousePosition.x < m_OverRange.x || 
					Input.mousePosition.x > m_OverRange.y ||
					Input.mousePosition.y < m_OverRange.z ||
					Input.mousePosition.y > m_OverRange.w)
				{
					PointExit();
				}
				else
				{
					PointOver();
				}
			}
			else
			{
				if(!m_IsEmpty)
				{
					this.transform.localScale = Vector3.MoveTowards(this.transform.localScale, m_OverScale, 0.1f);
				}
				else
				{
					this.transform.localScale = Vector3.MoveTowards(this.transform.localScale, m_ExitScale, 0.1f);
				}
			}

			if(!m_IsEmpty)
			{

				// A press inside the rectangle starts dragging this slot's cell.
				if(Input.GetMouseButtonDown(0))
				{
					if(	Input.mousePosition.x < m_OverRange.x || 
					   	Input.mousePosition.x > m_OverRange.y ||
					   	Input.mousePosition.y < m_OverRange.z ||
					   	Input.mousePosition.y > m_OverRange.w)
					{
						return;
					}

					m_IsMouseDowned = true;
					m_UIOwner.m_IsSelectedCell = true;

					
					m_PrevMousePos = Input.mousePosition;
					
				}
				else if(Input.GetMouseButtonUp(0) && m_IsMouseDowned)
				{
					if(	Input.mousePosition.x < m_OverRange.x || 
					   	Input.mousePosition.x > m_OverRange.y ||
					   	Input.mousePosition.y < m_OverRange.z ||
					   	Input.mousePosition.y > m_OverRange.w)
					{
						// The owner's m_SlotIndex is -1 when no slot is hovered. The cell then
						// leaves the team only if the team has more than one member, so dragging
						// can never empty the team.
						if(m_UIOwner.m_SlotIndex == -1)
						{
							if(m_UIOwner.m_UIOwner.m_TeamCount > 1)
							{
								RemoveCell();
							}
							else
							{
								StartCoroutine("Co_ReturnCell");
							}
						}
						else
						{
							ChangeCellToSlot(m_UIOwner.m_SlotIndex);
						}
					}
					else
					{
						StartCoroutine("Co_ReturnCell");
					}
					
					m_IsMouseDowned = false;
					m_UIOwner.m_IsSelectedCell = false;
					// The owner's drag state is reset after every release.
					m_UIOwner.m_SlotIndex = -1;
				}
				
				if(m_IsMouseDowned)
				{
					// The cell follows the pointer only on frames where the mouse moved, with z
					// fixed at 500.
					if(Input.mousePosition == m_PrevMousePos)
						return;
					
					Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					mousePos.z = 500;
					m_Cell.transform.position = mousePos;
					
					m_PrevMousePos = Input.mousePosition;
				}
			}
			
		}
		
	}

	private IEnumerator Co_ReturnCell()
	{
		Vector3 returnPos = new Vector3(0f, 0f, -1f);

		// The cell moves at most 70 units per frame toward local (0, 0, -1), and the loop stops
		// early if the cell is cleared.
		while(m_Cell != null && m_Cell.transform.localPosition != returnPos)
		{
			m_Cell.transform.localPosition = Vector3.MoveTowards(m_Cell.transform.localPosition, returnPos, 70f);
			
			yield return null;
		}
		
		yield return null;
	}

	private void PointOver()
	{
		m_UIOwner.m_SlotIndex = m_SlotIndex;
		this.transform.localScale = Vector3.MoveTowards(this.transform.localScale, m_OverScale, 0.1f);
	}

	private void PointExit()
	{		
		if(m_UIOwner.m_SlotIndex == m_SlotIndex)
		{
			m_UIOwner.m_SlotIndex = -1;
		}
		
		if(m_IsEmpty)
		{
			this.transform.localScale = Vector3.MoveTowards(this.transform.localScale, m_ExitScale, 0.1f);
		}
	}

	/// <summary>
	/// The owner is told to swap before m_Cell is replaced, so it still gets the old cell;
	/// m_IsEmpty is not changed here.
	/// </summary>
	public void ChangeCell(CharCell listItem)
	{
		m_UIOwner.ChangeItem(listItem, m_Cell);
		m_Cell = listItem;
		
		m_Cell.transform.parent = this.transform;
		m_Cell.transform.localPosition = new Vector3(0f, 0f, -1f);
	}

	/// <summary>
	/// The local copy is needed because AddCell overwrites m_Cell. If the target slot is empty,
	/// this slot becomes empty.
	/// </summary>
	public void ChangeCellToSlot(int index)
	{
		CharCell cell = m_Cell;
		
		AddCell(m_UIOwner.m_CharSlot[index].m_Cell);
		m_UIOwner.m_CharSlot[index].AddCell(cell);

		m_UIOwner.m_UIOwner.ChangeTeamMember(index, m_SlotIndex);
	}

	public void AddCell(CharCell item)
	{
		if(item == null)
		{
			m_IsEmpty = true;
			m_Cell = null;

			return;
		}

		m_IsEmpty = false;
		
		m_Cell = item;
		m_Cell.m_IsSelected = true;

		m_Cell.transform.parent = this.transform;
		m_Cell.transform.localPosition = new Vector3(0f, 0f, -1f);
	}

	/// <summary>
	/// The cell goes back to the owner's list instead of being destroyed, unlike Remove, which
	/// destroys it.
	/// </summary>
	public void RemoveCell()
	{
		m_UIOwner.m_UIOwner.RemoveTeamMember(m_SlotIndex);
		m_UIOwner.AddItem(m_Cell);
		
		m_Cell = null;
		m_IsEmpty = true;
	}

	public void Remove()
	{
		if(m_Cell != null)
		{
			Destroy(m_Cell.gameObject);
			m_Cell = null;
		}
		m_IsEmpty = true;
	}

	/// <summary>
	/// Puts the cell back under this slot and clears its upgrade flag, then checks the lock again,
	/// which may send the cell back to the list.
	/// </summary>
	public void Refrash()
	{
		if(m_Cell != null)
		{
			m_Cell.transform.parent = this.transform;
			m_Cell.m_IsUpgradeTeamMember = false;
			m_Cell.transform.localPosition = new Vector3(0f, 0f, -1f);
		}

		CheckLocked();
	}
}
