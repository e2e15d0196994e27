/*
 * Forwards touches to LCButtonC components: each frame every touch is raycast from the main
 * camera, and the hit object's button gets OnMouseDown, OnMouseUp or OnMouseDrag according to the
 * touch phase.
 */
using UnityEngine;

public class LCUIControllerC : MonoBehaviour
{

	/// <summary>
	/// Holds the button last hit and is overwritten on every matching touch.
	/// </summary>
	protected LCButtonC	listener;
	protected RaycastHit	hit = new RaycastHit();

	//----------------
	//   Native Fuction
	//----------------
	public void Update()
	{
		if (Input.touchCount > 0)
		{
			for(int i = 0; i < Input.touchCount; i++)
			{
				// A touch that hits nothing is ignored, so releasing off a button sends no up
				// event.
				if(Physics.Raycast(Camera.main.ScreenPointToRay((Vector3)Input.GetTouch(i).position), out hit))
				{
					if(Input.GetTouch(i).phase == TouchPhase.Began)
					{	
						listener = hit.transform.gameObject.GetComponent<LCButtonC>();
						if(listener != null)
						{
							listener.OnMouseDown();
						}
					}
					else if(Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						listener = hit.transform.gameObject.GetComponent<LCButtonC>();
						if(listener != null)
						{
							listener.OnMouseUp();
						}
					}
					else if(Input.GetTouch(i).phase == TouchPhase.Moved)
					{
						listener = hit.transform.gameObject.GetComponent<LCButtonC>();
						if(listener != null)
						{
							listener.OnMouseDrag();
						}
					}
				}
			}
		}		
	}

}
