/*
 * Base table cell that stores its page and slot indices on Refresh, with empty event handlers and
 * a connection hook for subclasses to override; the controller argument is not stored.
 */
using UnityEngine;

public class LCTableViewCell : LCEventListenerC {
	[HideInInspector]
	public Transform m_Transform;	
	private int m_IndexInTotalViews;
	private int m_IndexInSubviews;

	public int indexInTotalViews {get {return m_IndexInTotalViews;}}
	public int indexInSubviews {get {return m_IndexInSubviews;}}

	public override void OnEvent(int eventID, TouchEventType eventType) {}
	public override void OnEffectEnd(int eventID) {}

	public virtual void ListenerConnect(LCEventListenerC parent) {}
	
	public virtual void Refresh(LCTableViewController controller, int indexTotal, int indexSub) {
		m_IndexInTotalViews = indexTotal;
		m_IndexInSubviews = indexSub;
	}
}
