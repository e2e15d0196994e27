/*
 * Horizontal paging view that shows totalCount pages with a pool of views, moving a view from one
 * end to the other as it leaves the visible area. Init must run first, since it computes the
 * screen rectangle used for input filtering and shader materials; SetViews then builds or adopts
 * the pool and lays out page 0. Update drags the views with the mouse and, on release, starts a
 * fling or a snap. Both call CanMove every step to stop at the ends and recycle views, and the
 * snap ends in SetView, which aligns positions and updates m_status.
 */
using UnityEngine;
using System.Collections;

public class LCSwipeViewController : MonoBehaviour {
#region public variable
	public MonoBehaviour owner;
	public LCSwipeStatus m_status;
	
	/* use range specify width, height */
	public Vector2 viewRange;
	/// <summary>
	/// When set, textured renderers in the views get materials of this shader, one per child name,
	/// each given a _Screen vector built from viewRect.
	/// </summary>
	public Shader shader;
#endregion
	
#region protected variable
	/// <summary>
	/// Kept in left-to-right order: ShiftLeft and ShiftRight replace it with a rotated array
	/// whenever CanMove recycles a view.
	/// </summary>
	protected LCSwipeView[] viewList;
	protected bool _inputEnable = true;
	/// <summary>
	/// Screen pixels packed as (min x, max x, min y, max y), not as position and size.
	/// </summary>
	protected Vector4 viewRect;
	public bool inputEnable {
		get {
			return _inputEnable;
		}
		// StopCoroutine with a name only stops coroutines started by name, which is how both
		// coroutines here are started.
		set {
			_inputEnable = value;
			
			if(!_inputEnable) {
				StopCoroutine("Co_viewMove");
				StopCoroutine("Co_MoveBack");
			}
		}
	}
	
	protected float viewRangeWidthHalf;
	
	protected int currentIndexInTable;
	protected int currentIndexInSubview;
	
	protected float viewWidthHalf;	//visible width before and after center
	
	protected int totalCount;
	protected int prepareCount;
	
	protected Hashtable viewRenderers = new Hashtable();
	
	private LCSwipeView unitM; //가장 중앙에 있는 View, 각종 연산의 중심값
	
	protected Vector3 prevMousePos;
	protected Vector3 mouseDownPos;
	protected Vector3 mouseUpPos;
	
	protected bool isMouseDowned;
	protected float mouseDownTime;
	
	protected float mouseMoveTimeLimit = 0.8f; //드래그 시간
	
	protected Vector3 moveStep = new Vector3(0, 0, 0); //프레임당 움직임
	protected float dragAc = 2000.0f; //드래그 시 감속도
	protected float moveBackTime = 0.25f; //제자리로 돌아가는 시간
	
	/// <summary>
	/// Offset in local units that the center view must pass before a release moves on to the
	/// neighbouring page instead of snapping back.
	/// </summary>
	private int SWIPE_RANGE = 100;
#endregion
	
	protected void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(transform.position, new Vector3(viewRange.x, viewRange.y, 1));
	}
	
	public virtual void Init(MonoBehaviour _owner) {
		owner = _owner;
		
		// The corners of the viewRange box, offset by one unit in z, are projected to screen
		// space; this rectangle gates mouse presses in Update.
		Vector3 min = Camera.mainCamera.WorldToScreenPoint(transform.position - new Vector3(viewRange.x, viewRange.y, 2)/2);
		Vector3 max = Camera.mainCamera.WorldToScreenPoint(transform.position + new Vector3(viewRange.x, viewRange.y, 2)/2);
		viewRect = new Vector4(min.x, max.x, min.y, max.y);
		
		viewRangeWidthHalf = viewRange.x / 2;
	}
	
	/// <summary>
	/// Replaces the pool with prepareCount new copies of prefab, laid out width apart from local x
	/// 0 and bound to pages 0 onward; a prepareCount above the total logs and changes nothing.
	/// </summary>
	public void SetViews(LCSwipeView prefab, float width, int prepareCount, int _totalCount) {
		if(prepareCount > _totalCount) {
			Debug.LogError("[ LC_GUI ] : prepareCount can be bigger than totalCount.");
			return;
		}
		
		this.prepareCount = prepareCount;
		viewWidthHalf = width / 2;
		totalCount = _totalCount;
		
		//clear
		if(viewList != null) {
			for(int i = 0; i < viewList.Length; i++) {
				if(viewList[i] != null) {
					Destroy(viewList[i].gameObject);
				}
			}
		}
		
		viewList = new LCSwipeView[prepareCount];
		for(int i = 0; i < viewList.Length; i++) {
			LCSwipeView viewM = Instantiate(prefab) as LCSwipeView;
			viewM.m_Transform = viewM.transform;
			viewM.m_Transform.parent = transform;
			viewM.m_Transform.localPosition = new Vector3(i * width, 0, 0);
			viewM.Refresh(this, i,i);
			viewList[i] = viewM;
			
			if(shader != null && i == 0) {
				FindRenderer(viewM.transform);
			}
		}
		
		if(shader != null) {
			SetRendererValue(transform);
		}
		
		SetFirstViews();
	}
	/// <summary>
	/// Adopts existing views: with more views than pages, only the first totalCount are kept and
	/// the rest are deactivated; otherwise the given array itself becomes viewList.
	/// </summary>
	public void SetViews(LCSwipeView[] views, float width, int _totalCount) {
		prepareCount = Mathf.Min(views.Length, _totalCount);
		if(views.Length > _totalCount) {
			viewList = new LCSwipeView[_totalCount];
		}
		else {
			viewList = views;
		}
		
		//activeFalse except rendering range
		for(int i = 0; i < views.Length; i++) {
			if(i < viewList.Length) {
				if(!views[i].gameObject.active) {
					views[i].gameObject.SetActiveRecursively(true);	
				}
				viewList[i] = views[i];
			}
			else {
				if(views[i].gameObject.active) {
					views[i].gameObject.SetActiveRecursively(false);
				}
			}
		}
		
		viewWidthHalf = width / 2;
		totalCount = _totalCount;

		LCSwipeView tmp = null;
		if(shader != null) {
			tmp = Instantiate(viewList[0]) as LCSwipeView;
			FindRenderer(tmp.transform);
		}
		for(int i = 0; i < viewList.Length; i++) {
			viewList[i].m_Transform = viewList[i].transform;
			viewList[i].m_Transform.parent = transform;
			viewList[i].m_Transform.localPosition = new Vector3(i * width, 0, 0);
			viewList[i].Refresh(this, i,i);
		}
		if(shader != null) {
			Destroy(tmp.gameObject);
			SetRendererValue(transform);
		}
		
		SetFirstViews();
	}
	public void Refresh() {
		for(int i = 0; i < viewList.Length; i++) {
			viewList[i].Refresh(this, i, i);
		}
	}
	/// <summary>
	/// Walks all descendants recursively; the first textured renderer seen for each name, other
	/// than TextObject, defines that name's material, with 0 in the fourth component of _Screen.
	/// </summary>
	private void FindRenderer(Transform obj) {
		Vector4 screen = new Vector4(viewRect.x, viewRect.y, Screen.width, 0); //텍스트는 거리로 출력됨.
		foreach(Transform vt in obj) {
			if(vt.renderer != null
			&& vt.name != "TextObject") {
				if(vt.renderer.material.mainTexture != null) {
					if(!viewRenderers.Contains(vt.name)) {
						Material iMat = new Material(shader);
						iMat.mainTexture = vt.renderer.material.mainTexture;
						iMat.SetVector("_Screen", screen);
						viewRenderers.Add(vt.name, iMat);
					}
				}
			}
			FindRenderer(vt);
		}
	}
	/// <summary>
	/// Text objects get _Screen with 1 in the fourth component on their shared material, which
	/// changes it for every user of that material; other textured renderers whose name is cached
	/// get the cached material.
	/// </summary>
	private void SetRendererValue(Transform obj) {
		Vector4 screen = new Vector4(viewRect.x, viewRect.y, Screen.width, 1);
		foreach(Transform vt in obj) {
			if(vt.name == "TextObject") {
				vt.renderer.sharedMaterial.SetVector("_Screen", screen);
			}
			else {
				if(vt.renderer != null
				&& vt.renderer.material.mainTexture != null
				&& viewRenderers.Contains(vt.name)) {
					vt.renderer.material = viewRenderers[vt.name] as Material;
				}
			}
			SetRendererValue(vt);
		}
	}
	
	/// <summary>
	/// Picks the view nearest local x 0 as unitM for the next snap; if none lies within half a view
	/// width, slot 0 is used.
	/// </summary>
	private void SetBasisView() {
		int iNearestIndex = 0;
		float dist = viewWidthHalf;
		for(int i = 0; i < viewList.Length; i++) {
			float iDist = Mathf.Abs(viewList[i].m_Transform.localPosition.x);
			if(iDist < dist) {
				dist = iDist;
				iNearestIndex = i;
			}
		}
		unitM = viewList[iNearestIndex];
	}
	
	public virtual void Update() {
		if(!_inputEnable) return;
		if(Input.GetMouseButtonDown(0)) {
			//check swipe availability
			if(Input.mousePosition.x < viewRect.x || viewRect.y < Input.mousePosition.x) {
				isMouseDowned = false;
				return;
			}
			if(Input.mousePosition.y < viewRect.z || viewRect.w < Input.mousePosition.y) {
				isMouseDowned = false;
				return;
			}
			
			StopCoroutine("Co_viewMove");
			StopCoroutine("Co_MoveBack");
			
			isMouseDowned = true;
			
			prevMousePos = Input.mousePosition;
			mouseDownPos = Input.mousePosition;
			
			mouseDownTime = Time.time;
			SetBasisView();
		}
		else if(Input.GetMouseButtonUp(0)) {
			mouseUpPos = Input.mousePosition;
			float dragTime = Time.time - mouseDownTime;
			
			if(isMouseDowned) {
				// A quick release flings at half the average speed: 300 pixels in 0.3 seconds
				// gives 500 per second. A slower release just snaps.
				if(dragTime < mouseMoveTimeLimit) {
					StopCoroutine("Co_viewMove");
					StartCoroutine("Co_viewMove", (mouseUpPos.x - mouseDownPos.x) / (dragTime * 2));	
				}
				else {
					StopCoroutine("Co_MoveBack");
					StartCoroutine("Co_MoveBack");
				}
			}
			isMouseDowned = false;
		}
		else if(isMouseDowned) {
			viewMove(Input.mousePosition.x - prevMousePos.x);
			prevMousePos = Input.mousePosition;
		}
	}
	/// <summary>
	/// The CanMove result is not checked here, so a drag is not stopped at the ends; the call still
	/// recycles views at the edges.
	/// </summary>
	protected void viewMove(float step) {
		moveStep.x = step;
		CanMove(moveStep.x);
		for(int i = 0; i < viewList.Length; i++) {
			viewList[i].m_Transform.Translate(moveStep);
		}
	}
	
	//깊은 드래그 처리
	public virtual IEnumerator Co_viewMove(float _speed) {
		float direction = (_speed < 0) ? -1: 1;
		float speed = Mathf.Abs(_speed);
		
		while(speed > 0) {
			moveStep.x = direction * speed * Time.deltaTime;		
			
			if(!CanMove(moveStep.x)) break;
			
			for(int i = 0; i < viewList.Length; i++) {
				viewList[i].m_Transform.Translate(moveStep);
			}
			
			speed -= dragAc * Time.deltaTime;
			yield return null;
		}
		
		StopCoroutine("Co_MoveBack");
		StartCoroutine("Co_MoveBack");
	}
	/// <summary>
	/// Only the sign of the step matters, and nothing happens until the trailing view is fully past
	/// its edge of the range. At the end page, a move is refused once the far view's outer edge is
	/// inside the range; otherwise the trailing view jumps to the far end and takes the page one
	/// pool length away. For example, with 3 views, page 4 becomes page 7. When the pool covers
	/// every page, nothing is recycled.
	/// </summary>
	public virtual bool CanMove(float direction) {
		LCSwipeView f = viewList[0];
		LCSwipeView l = viewList[viewList.Length - 1];
		
		if(direction < 0) {
			if(f.m_Transform.localPosition.x < -(viewRangeWidthHalf + viewWidthHalf)) {
				if(l.indexInTotalViews == totalCount - 1) {
					if(l.m_Transform.localPosition.x < viewRangeWidthHalf - viewWidthHalf) {
						return false;	
					}
				}
				else {
					if(prepareCount >= totalCount) return true;
					
					ShiftLeft();
					
					f.Refresh(this, f.indexInTotalViews + viewList.Length, viewList.Length - 1);
					f.m_Transform.Translate(new Vector3(viewWidthHalf * 2 * viewList.Length - 1, 0, 0));
				}
			}
		}
		else {
			if(l.m_Transform.localPosition.x > viewRangeWidthHalf + viewWidthHalf) {
				if(f.indexInTotalViews == 0) {
					if(f.m_Transform.localPosition.x > -(viewRangeWidthHalf - viewWidthHalf)) {
						return false;	
					}
				}
				else {
					if(prepareCount >= totalCount) return true;
					
					ShiftRight();
					
					l.Refresh(this, l.indexInTotalViews - viewList.Length, 0);
					l.m_Transform.Translate(new Vector3(-viewWidthHalf * 2 * viewList.Length + 1, 0, 0));
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Rotates one slot right so the last view becomes the first, matching a view moved from the
	/// right end to the left.
	/// </summary>
	private void ShiftRight() {
		LCSwipeView[] iViews = new LCSwipeView[viewList.Length];
		for(int i = 0; i < viewList.Length - 1; i++) {
			iViews[i + 1] = viewList[i];
		}
		iViews[0] = viewList[viewList.Length - 1];
		
		viewList = iViews;
	}
	private void ShiftLeft() {
		LCSwipeView[] iViews = new LCSwipeView[viewList.Length];
		for(int i = 1; i < viewList.Length ; i++) {
			iViews[i - 1] = viewList[i];
		}
		iViews[viewList.Length - 1] = viewList[0];
		
		viewList = iViews;
	}
	
	/// <summary>
	/// Targets come from unitM's offset. Past SWIPE_RANGE, and not already at the end page in that
	/// direction, the views travel on to one full view range away; otherwise they go back to 0.
	/// With viewRange.x 400 and the center view at -150, they move 250 further left at 1000 per
	/// second for moveBackTime.
	/// </summary>
	public virtual IEnumerator Co_MoveBack() {
		float direction = 0f;
		float speed = 0f;
		
		float middlePosX = unitM.m_Transform.localPosition.x;

		if(middlePosX < 0) {
			if(unitM.indexInTotalViews != totalCount - 1
			&& middlePosX < -SWIPE_RANGE) {
				speed = Mathf.Abs((-viewRangeWidthHalf*2 - middlePosX) / moveBackTime);	
				direction = -1;
			}
			else {
				speed = Mathf.Abs(middlePosX / moveBackTime);
				direction = 1;
			}
		}
		else {
			if(unitM.indexInTotalViews != 0
			&& middlePosX > SWIPE_RANGE) {
				speed = Mathf.Abs((viewRangeWidthHalf*2 - middlePosX) / moveBackTime);	
				direction = 1;
			}
			else {
				speed = Mathf.Abs(middlePosX / moveBackTime);
				direction = -1;
			}
		}
		
		float moveTimer = moveBackTime;
		
		if(direction != 0) {
			while(moveTimer > 0) {
				moveStep.x = direction * speed * Time.deltaTime;
				
				if(!CanMove(moveStep.x)) break;
				
				for(int i = 0; i < viewList.Length; i++) {
					viewList[i].m_Transform.Translate(moveStep);
				}
				
				moveTimer -= Time.deltaTime;
				yield return null;
			}
			
			SetView();
		}
	}
	/// <summary>
	/// Rebinds nothing: it finds the slot nearest 0 and reports its page to m_status. It then lays
	/// the pool out one view width apart: from 0 rightward on the first page, ending at 0 on the
	/// last page (3 views: -2w, -w, 0), and otherwise with the nearest view at 0.
	/// </summary>
	private void SetView() {
		//aimX Set
		int iNearestIndex = 0;
		float dist = viewWidthHalf;
		for(int i = 0; i < viewList.Length; i++) {
			float iDist = Mathf.Abs(viewList[i].m_Transform.localPosition.x);
			if(iDist < dist) {
				dist = iDist;
				iNearestIndex = i;
			}
		}
		currentIndexInSubview = iNearestIndex;
		currentIndexInTable = viewList[iNearestIndex].indexInTotalViews;
		//status Set
		if(m_status != null) {
			m_status.Set(currentIndexInTable, totalCount);
		}
		
		
		if(currentIndexInTable == 0) {
			for(int i = 0; i < viewList.Length; i++) {
				viewList[i].m_Transform.localPosition =
					new Vector3(viewWidthHalf * 2 * i,
							viewList[i].m_Transform.localPosition.y,
							viewList[i].m_Transform.localPosition.z);
			}
		}
		else if(currentIndexInTable == totalCount - 1) {
			prepareCount = viewList.Length;
			for(int i = 0; i < viewList.Length; i++) {
				viewList[i].m_Transform.localPosition =
					new Vector3(viewWidthHalf * 2 * (i-(prepareCount - 1)),
							viewList[i].m_Transform.localPosition.y,
							viewList[i].m_Transform.localPosition.z);
			}
		}
		else {
			for(int i = 0; i < viewList.Length; i++) {
				viewList[i].m_Transform.localPosition =
					new Vector3(viewWidthHalf * 2 * (i - iNearestIndex),
							viewList[i].m_Transform.localPosition.y,
							viewList[i].m_Transform.localPosition.z);
			}
		}
	}
	
	//viewWitdht 가 길 때 (가운데 제일 안 내려가는 것에 대한 예외처리)
	public void SetIndexView(int viewIndex) {
		//초기에 게임시작 시 false 면 이상하게 머물러 있음.
		if(viewIndex == 0) {
			SetFirstViews();
			return;
		}
		if(viewIndex == totalCount - 1) {
			SetLastViews();
			return;
		}
		
		// Binds consecutive page numbers, starting so the requested page lands in the middle slot
		// where the page range allows.
		int page = Mathf.Clamp(viewIndex -(prepareCount - 1)/2, 0, totalCount - viewList.Length);
		int iSubIndex = 0;
		// With viewIndex 5, a pool of 3 and 10 pages, the start page is clamp(5-1, 0, 7) = 4, so
		// the slots show pages 4, 5 and 6 at -w, 0 and w. Refresh(page) keeps each slot's
		// controller and slot index.
		for(int i = 0; i < viewList.Length; i++) {
			viewList[i].Refresh(page);
			viewList[i].m_Transform.localPosition =
				new Vector3(viewWidthHalf * 2 * (page - viewIndex),
						viewList[i].m_Transform.localPosition.y,
						viewList[i].m_Transform.localPosition.z);
			page++;
			iSubIndex++;
		}
		currentIndexInTable = viewIndex;
		if(m_status != null) {
			m_status.Set(viewIndex, totalCount);
		}
	}
	
	/// <summary>
	/// Returns the live array; ShiftLeft and ShiftRight replace it, so a reference held by a caller
	/// can fall out of order.
	/// </summary>
	public LCSwipeView[] GetViewList() {
		if(viewList == null) {
			Debug.Log("Null");
		}
		return viewList;
	}
	
	/// <summary>
	/// Binds slots to pages 0 onward, one view width apart from x 0; moveStep serves as the
	/// position vector, and its y and z are always 0.
	/// </summary>
	public void SetFirstViews() {
		float nextPosition = 0;
		for(int i = 0; i < viewList.Length; i++) {
			viewList[i].Refresh(this, i, i);
			moveStep.x = nextPosition + i * viewWidthHalf * 2;
			viewList[i].m_Transform.localPosition = moveStep;
		}
		currentIndexInTable = 0;
		
		if(m_status != null) {
			m_status.Set(0, totalCount);
		}
	}
	
	public void SetLastViews() {
		//viewRange 가 View 가로넓이의 절반보다 넓을 경우 SetViews 가 잘못됨.
		//우선 SetFirstViews 으로 출력 후 SetLastViews 호출
		if(viewRangeWidthHalf > viewWidthHalf 
		&& viewList[0].indexInTotalViews == 0
		&& viewList[viewList.Length - 1].indexInTotalViews == totalCount - 1) {
			SetFirstViews();
			return;
		}
		
		// Binds the final pages and places them so the last view's right edge meets the range's
		// right edge: viewRange.x 400, view width 300 and 3 views give x positions of -550, -250
		// and 50.
		int page = totalCount - viewList.Length;
		float nextPosition = viewRangeWidthHalf - viewWidthHalf - (viewList.Length - 1) * viewWidthHalf * 2;
		for(int i = 0; i < viewList.Length; i++) {
			viewList[i].Refresh(this, page, i);
			moveStep.x = nextPosition + i * viewWidthHalf * 2;
			viewList[i].m_Transform.localPosition = moveStep;
			page++;
		}
		currentIndexInTable = totalCount - 1;
		
		if(m_status != null) {
			m_status.Set(totalCount - 1, totalCount);
		}
	}
}
