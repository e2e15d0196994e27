/*
 * LCImageE adds nothing to LCMeshE. MethodDeliver bundles a listener, a touch event type and an
 * event ID.
 */
using UnityEngine;

public class LCImageE : LCMeshE {
	public LCImageE():base(){
	
	}
}

[System.Serializable]
public class MethodDeliver{
	
	public LCEventListenerC m_EventListener = null;
	public TouchEventType m_TouchEventType;
	
	public int m_EventID = 0;
	public MethodDeliver():base(){
	
	}
}
