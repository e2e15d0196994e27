/*
 * Base UI listener whose virtual hooks subclasses override to receive button events and effect
 * ends.
 */
using UnityEngine;

public class LCEventListenerC : MonoBehaviour
{
	[HideInInspector]	
	public bool m_InputEnable;
	
	public virtual string InitListener()
	{
		// Input is switched on by default, and the empty name is the base result.
		m_InputEnable = true;
		return string.Empty;
	}
	
	public virtual void OnEvent( int eventID, TouchEventType eventType )
	{
		
	}	
	
	public virtual void OnEffectEnd( int eventID )
	{
		
	}
}
