/*
 * Holds one pointer or touch event for the input system. Both constructors compute the clipped
 * screen position, set TouchIndex to 0 and leave Logic and TargetObject null. They differ only in
 * whether the listener type is given or left as Unknown.
 */
using UnityEngine;

public struct InputData
{
	public bool IsUp;
	public bool IsDown;
	
	public Vector2 ScreenPosition;
	public Vector2 ClippedPosition;
	
	public InputListenerType ListenerType;
	
	public int TouchIndex;
	
	public LogicComponent Logic;
	
	public GameObject TargetObject;
	
	public InputData( bool isDown, Vector2 screenPosition )
	{
		// IsUp is always set as the opposite of IsDown.
		IsUp = !isDown;
		IsDown = isDown;
		
		ScreenPosition = screenPosition;
		// The clipped position is computed once, at construction, from the raw screen position.
		ClippedPosition = InputManager.ClipScreenPosition( screenPosition );
		
		ListenerType = InputListenerType.Unknown;
		
		TouchIndex = 0;
		
		Logic = null;
		TargetObject = null;
	}
	
	public InputData( bool isDown, Vector2 screenPosition, InputListenerType listenerType )
	{
		IsUp = !isDown;
		IsDown = isDown;
		
		ScreenPosition = screenPosition;
		ClippedPosition = InputManager.ClipScreenPosition( screenPosition );
		
		ListenerType = listenerType;
		
		TouchIndex = 0;
		
		Logic = null;
		TargetObject = null;
	}
}
