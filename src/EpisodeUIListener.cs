/*
 * Shows a popup holding a horizontal strip of episode items, one per visible episode profile,
 * which the user drags or flicks. Init builds the items only the first time, while m_Owner is
 * still null; on later openings it only refreshes lock and language state. Both Init and
 * InitListener turn the owner's input off while the popup is up. Update applies drags directly
 * through viewMove. On release it starts either the Co_viewMove fling or Co_MoveBack, which pulls
 * the strip back inside m_PositionMin..m_PositionMax. Exit hands control back to the owner, and
 * BuyPlatinum drops the first item and lays out the rest again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EpisodeUIListener : LCEventListenerC, IPopup
{
	public LCEventListenerC		m_Owner;													
	public Transform 			m_ListParent;		
	/// <summary>
	/// Set once a single drag step moves more than 1 unit, and cleared on every mouse release.
	/// </summary>
	public bool					m_IsMove = false;
	public GameObject			m_BlockScreen;
	
	List<EpisodeItem>			m_EpisodeList = new List<EpisodeItem>();
	
	private Vector3				prevMousePos;
	private Vector3				mouseDownPos;
	private Vector3				mouseUpPos;
	
	private float				mouseDownTime;
	/// <summary>
	/// A press shorter than this many seconds counts as a flick rather than a slow drag.
	/// </summary>
	private float				mouseMoveTimeLimit = 0.8f;
	
	private bool				isMouseDowned = false;
	
	/// <summary>
	/// Horizontal spacing between items, so item i sits at x = 290*i.
	/// </summary>
	private float				m_Grid_x = 290;
	/// <summary>
	/// Both bounds start at -300. Because CanMove uses strict comparisons, equal bounds leave no
	/// position where CanMove is true.
	/// </summary>
	private float				m_PositionMin = -300;
	private float				m_PositionMax = -300;
	
	protected Vector3 	moveStep;
	
	
	/// <summary>
	/// Fling deceleration: speed drops by 1000 units per second of frame time.
	/// </summary>
	protected float dragAc 			= 1000f;
	protected float moveBackTime 	= 0.25f;
	
	#region IPopup Members
	
	public override string InitListener ()
	{
		m_Owner.m_InputEnable = false;
		
		for(int i=0; i<m_EpisodeList.Count; ++i)
		{
			m_EpisodeList[i].CheckLock();
			m_EpisodeList[i].SetLanguage();
		}

		if(m_BlockScreen.active)
		{
			//활성화 되어있으면 끄세요.
			m_BlockScreen.SetActiveRecursively(false);
		}
		
		return "Episode Popup";
	}
	
	public void	Init(LCEventListenerC owner)
	{
		StoreKitEventListener.m_EpisodeListener = this;
		
		m_InputEnable	= true;
		isMouseDowned	= false;
		
		StoreKitEventListener.m_EpisodeListener = this;
		
		gameObject.SetActiveRecursively(true);
		
		//활성화 되어있으면 끄세요.
		m_BlockScreen.SetActiveRecursively(false);
		
		// m_Owner being null marks the first opening, which is when the items are created.
		if( m_Owner == null )
		{
			m_Owner = owner;
			
			int count = 0;
			
			foreach(Profile_Episode profile in ProfileDB.EpisodeProfiles.Values)
			{
				if(!profile.IsVisible)
					continue;
				
				GameObject item = Resources.Load("Prefabs/GUI/Episode_Item", typeof(GameObject)) as GameObject;
				item = Instantiate(item) as GameObject;
				
				item.transform.parent = m_ListParent;
				
				// Items are laid out at x = 0, 290, 580, … with a 10-unit lift.
				item.transform.localPosition = new Vector3(m_Grid_x*count, 10f, 0f);
				
				EpisodeItem episodeItem = item.GetComponent<EpisodeItem>();
				
				episodeItem.Init(this, profile);
				
				m_EpisodeList.Add(episodeItem);
				
				if(profile.IsReleased)
				{
					episodeItem.CheckLock();
					episodeItem.SetLanguage();
				}
				else
				{
					episodeItem.SetLanguage();
					episodeItem.m_BtnEpisode.m_BoxCollider.enabled = false;
				}
				
				count++;
			}
         
			int listCount = m_EpisodeList.Count;
			// Each item beyond three extends the travel. For 5 items, m_PositionMin = -360 - 2*290
			// = -940; with three or fewer it equals m_PositionMax.
			if(listCount > 3)
			{
				m_PositionMin = -360 - (listCount-3)*m_Grid_x;
			}
			else
			{
				m_PositionMin = -300;
			}
		}
		else
		{
			// 다시 활성화 되었을때 UI상태 리로드. 업데이트.
			m_Owner = owner;
			
			for(int i=0; i<m_EpisodeList.Count; ++i)
			{
				m_EpisodeList[i].CheckLock();
				m_EpisodeList[i].SetLanguage();
			}
		}
			
		// moveStep seeds the fling and move-back coroutines, which step from it instead of
		// rereading the transform.
		moveStep 				= m_ListParent.position;
		
		m_Owner.m_InputEnable = false;
	}
	
	public override void OnEvent (int eventID, TouchEventType eventType)
	{
		// Any Down_And_Up event routed here closes the popup.
		if(eventType == TouchEventType.Down_And_Up)
		{
			Exit ();
		}
	}
	
	public void Exit()
	{
		// The owner is reinitialised before this popup hides and is popped from the popup list.
		m_Owner.InitListener ();
		
		gameObject.SetActiveRecursively(false);
		
		PopupUIManager.ListPop();
	}
	
	#endregion
	
	public void BuyPlatinum()
	{
		// Needs at least one item; with an empty list the indexer throws before anything is
		// removed.
		Destroy(m_EpisodeList[0].gameObject);
		m_EpisodeList.RemoveAt(0);
		
		int listCount = m_EpisodeList.Count;
		if(listCount > 3)
		{
			m_PositionMin = -360 - (listCount-3)*m_Grid_x;
		}
		else
		{
			m_PositionMin = -300;
		}
		
		// After removal the strip jumps to its leftmost bound and every item is placed again from
		// x = 0.
		moveStep.x				= m_PositionMin;
		
		m_ListParent.localPosition = moveStep;
		
		for(int i=0; i<m_EpisodeList.Count; ++i)
		{
			m_EpisodeList[i].transform.localPosition = new Vector3(m_Grid_x*i, 10f, 0f);
		}
	}
	
	private void Update ()
	{
		if(m_InputEnable == false)
			return;
		
		// Touch
		if(Input.GetMouseButtonDown(0))
		{
			isMouseDowned = true;
			
			prevMousePos	= Input.mousePosition;
			mouseDownPos 	= Input.mousePosition;
			
			mouseDownTime 	= Time.time;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			mouseUpPos 	= Input.mousePosition;
			
			float mouseDuration = Time.time - mouseDownTime;
			if (isMouseDowned == true)
			{
				if(mouseDuration < mouseMoveTimeLimit)
				{
					StopCoroutine("Co_viewMove");
					// Fling speed is drag distance over twice the press time, scaled by the screen
					// ratio. Dragging 200 px in 0.25 s at ratio 1 gives 200/0.5 = 400 units/s.
					StartCoroutine("Co_viewMove", ((mouseUpPos.x - mouseDownPos.x)/(mouseDuration*2)) * CameraSetManager.ScreenSizeRatio);
				}
				else
				{
					StopCoroutine ("Co_MoveBack");
					StartCoroutine ("Co_MoveBack");
				}
			}
			
			isMouseDowned 	= false;
			m_IsMove 		= false;
		}
		else if(isMouseDowned)
		{
			// While held, the strip follows the pointer's per-frame x change.
			viewMove((Input.mousePosition.x - prevMousePos.x)*CameraSetManager.ScreenSizeRatio);
			
			prevMousePos = Input.mousePosition;
		}
	}
	
	public void viewMove(float step)
	{
		if(Mathf.Abs(step) > 1f)
		{
			m_IsMove = true;
		}
		
		moveStep = m_ListParent.position;
		moveStep.x +=step;
		
		m_ListParent.position = moveStep;
	}
	
	IEnumerator Co_viewMove(float _speed)
	{
		float direction = (_speed < 0)? -1 : 1;
		float speed = Mathf.Abs(_speed);
		
		// Speed falls by dragAc each second, so 400 units/s lasts 0.4 s and covers about
		// 400²/(2*1000) = 80 units. A step that would leave the bounds ends the fling without
		// being applied.
		while(speed > 0f)
		{
			moveStep.x += direction * speed * Time.deltaTime;
				
			if(CanMove(moveStep) == false)
				break;
					
			m_ListParent.position = moveStep;
			
			speed -= dragAc * Time.deltaTime;
			
			yield return null;
		}
		
		StopCoroutine ("Co_MoveBack");
		StartCoroutine ("Co_MoveBack");
	}
	
	public bool CanMove(Vector3 pos)
	{
		if(pos.x > m_PositionMin && pos.x < m_PositionMax)
		{
			return true;
		}
		
		return false;
	}
	
	public virtual IEnumerator Co_MoveBack ()
	{
		float direction = 0f;
		float speed = 0f;
		
		// Speed is chosen to close the overshoot in moveBackTime. At x = -1000 with a minimum of
		// -940 that is 60/0.25 = 240 units/s to the right; inside the bounds direction stays 0 and
		// nothing moves.
		if(moveStep.x < m_PositionMin)
		{
			speed 		= Mathf.Abs(moveStep.x - m_PositionMin)/moveBackTime;
			direction 	= 1;
		}
		else if(moveStep.x > m_PositionMax)
		{
			speed 		= Mathf.Abs(moveStep.x - m_PositionMax)/moveBackTime;
			direction 	= -1;
		}
		
		if(direction != 0f)
		{
			float moveTimer = moveBackTime;
			while(moveTimer > 0)
			{
				moveStep.x += direction*speed*Time.deltaTime;
				
				if(CanMove(moveStep))
					break;

				m_ListParent.position = moveStep;
				
				moveTimer-=Time.deltaTime;
				
				yield return null;
			}
			
			// Whether the loop ended by time or by re-entering the range, the strip is snapped
			// exactly onto the bound it had crossed.
			if(direction < 0)
			{
				moveStep.x = m_PositionMax;
			}
			else
			{
				moveStep.x = m_PositionMin;
			}
			
			m_ListParent.position = moveStep;
		}
	}
	
	public void TransactionEnd()
	{
		// Hides the blocking overlay; an error result instead opens an error popup owned by this
		// listener.
		m_BlockScreen.SetActiveRecursively(false);
	}
	
	public void TransactionEnd_Error(string error)
	{
		PopupUIManager.CreateErrorPopup(this, error);
	}
}
