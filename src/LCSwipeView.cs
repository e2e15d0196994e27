/*
 * Base for swipe pages: each instance records its controller, the page it currently shows and its
 * slot in the controller's pool, and subclasses override Refresh to react to rebinding.
 */
using UnityEngine;

public class LCSwipeView : LCEventListenerC {
	[HideInInspector]
	public Transform m_Transform;	

	protected LCSwipeViewController controller;

	protected int m_IndexInTotalViews;
	protected int m_IndexInSubviews;

	public int indexInTotalViews {get {return m_IndexInTotalViews;}}
	public int indexInSubviews {get {return m_IndexInSubviews;}}

	public virtual void Refresh(LCSwipeViewController controller, int indexTotal, int indexSub) {
		m_IndexInTotalViews = indexTotal;
		m_IndexInSubviews = indexSub;
		
		this.controller = controller;
	}
	/// <summary>
	/// Rebinds to another page while keeping the stored controller and slot.
	/// </summary>
	public virtual void Refresh(int indexTotal) {
		Refresh(controller, indexTotal, m_IndexInSubviews);
	}
}
