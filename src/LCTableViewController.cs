/*
 * Scrolls a vertical list of totalCount rows with a small pool of cell objects that are reused as
 * they leave the view. Init must run first to turn the world-space view box, offset and viewRange
 * around the transform, into a screen rectangle for hit testing; SetViews then builds or adopts
 * the pool, lays it out from the top and can swap cell materials for ones using the given shader.
 * Update drags the cells while the pointer is held, a quick release starts a fling in Co_viewMove,
 * and Co_MoveBack pulls the list back to its top or bottom edge. CanMove keeps viewList ordered
 * top to bottom, rotating the array and giving a cell a new row index when it passes beyond the
 * view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LCTableViewController : MonoBehaviour
{
    /// <summary>
    /// Turning input off also stops any fling or snap-back in progress, so the list freezes where
    /// it is.
    /// </summary>
    public bool InputEnable
    {
        set
        {
            _inputEnable = value;
            if (!_inputEnable)
            {
                // Stopping by name only affects coroutines started by name, which is how both are
                // started in this class.
                StopCoroutine("Co_viewMove");
                StopCoroutine("Co_MoveBack");
            }

        }
        get{
            return _inputEnable;
        }

    }

    private bool _inputEnable = true;

    #region control variables
    [HideInInspector]
    public MonoBehaviour owner;
    public Shader shader;

    /// <summary>
    /// A release within 0.8 s of the press counts as a fling; dragAc is how much fling speed is
    /// lost per second; moveBackTime is how long a snap-back lasts.
    /// </summary>
    float mouseMoveTimeLimit = 0.8f;
    float dragAc = 2000;
    float moveBackTime = 0.25f;

    #endregion

    #region inspector setting

    /// <summary>
    /// Size of the visible window, centred on transform.position plus offset and drawn as a cyan
    /// wire box in the editor.
    /// </summary>
    public Vector2 viewRange;
    public Vector3 offset;

    #endregion
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position + offset, new Vector3(viewRange.x, viewRange.y, 1f));
    }

    #region render texture setting
    /// <summary>
    /// Maps a main texture name to one shader material, so all cells using that texture share it.
    /// </summary>
    Hashtable viewRenderers = new Hashtable();


    #endregion

    #region common variables

    /// <summary>
    /// Pool of cells ordered top to bottom on screen; ShiftLeft and ShiftRight rotate it as cells
    /// are reused.
    /// </summary>
    LCTableViewCell[] viewList;
    /// <summary>
    /// Screen rectangle packed as (minX, maxX, minY, maxY).
    /// </summary>
    Vector4 viewRect;
    float viewRangeHeightHalf;
    /// <summary>
    /// Half of one cell's height; neighbouring cells sit twice this apart.
    /// </summary>
    protected float viewHeightHalf;
    protected int totalCount;
    protected int prepareCount;


    #endregion

    #region move variables
    Vector3 prevMousePos;
    Vector3 moveStep = new Vector3(0, 0, 0);
    Vector3 mouseDownPos;
    Vector3 mouseUpPos;
    #endregion

    #region time control variables
    bool isMouseDowned = false;
    float mouseDownTime;
    #endregion


    public void Init(MonoBehaviour _owner)
    {
        owner = _owner;

        // The corners are projected with the main camera, so the rectangle reflects camera and
        // object placement at the time Init runs; later moves leave viewRect unchanged.
        Vector3 min = Camera.main.WorldToScreenPoint(transform.position + offset - new Vector3(viewRange.x, viewRange.y, 2) / 2);
        Vector3 max = Camera.main.WorldToScreenPoint(transform.position + offset + new Vector3(viewRange.x, viewRange.y, 2) / 2);
        viewRect = new Vector4(min.x, max.x, min.y, max.y);
        viewRangeHeightHalf = viewRange.y / 2;

    }


    /// <summary>
    /// Creates prepareCount new cells from the prefab, destroying any from an earlier call, and
    /// caps the pool at totalCount. Example: height 100 and prepareCount 5 place cells at y 0,
    /// -100, ..., -400 showing rows 0 to 4, and SetFirstViews then moves them to their final slots.
    /// </summary>
    public void SetViews(LCTableViewCell prefab, float height, int prepareCount, int _totalCount)
    {
        this.prepareCount = prepareCount;
        if (prepareCount > _totalCount)
        {
            Debug.LogError("[ LC_GUI ] : prepareCount can be bigger than totalCount.");
            this.prepareCount = _totalCount;
        }

		viewHeightHalf = height / 2;
        totalCount = _totalCount;

		if( viewList != null )
		{
			for(int i=0; i< viewList.Length; i++)
			{
				if( viewList[ i ] != null )
					Destroy( viewList[ i ].gameObject );
			}
		}

        viewList = new LCTableViewCell[this.prepareCount];

        for (int i = 0; i < this.prepareCount; i++)
        {


			LCTableViewCell unit = Instantiate(prefab) as LCTableViewCell;
			unit.m_Transform = unit.transform;
            unit.m_Transform.parent = transform;
            unit.m_Transform.localPosition = new Vector3(0, -i * height, 0);
            unit.Refresh(this, i, i);
            viewList[i] = unit;

            //for apply shader
            if (shader != null)
            {
                // Materials are collected from the first cell only; renderers elsewhere keep their
                // own material unless their texture name matches one collected.
                if (i == 0)
                    FindRenderer(unit.transform);
            }

        }

        if (shader != null)
        {
            SetRendererValue(transform);
        }
        
        SetFirstViews();
    }


    /// <summary>
    /// Adopts existing cells instead of creating them; when there are more cells than rows, the
    /// first totalCount are used and the rest are deactivated.
    /// </summary>
    public void SetViews(LCTableViewCell[] views, float height, int _totalCount)
    {

        prepareCount = views.Length;

        //총 아이템 갯수보다 많은 prepare는 prepareCount했음.
        if (views.Length > _totalCount)
        {
            viewList = new LCTableViewCell[_totalCount];
        }
        else
            viewList = views;

        for (int i = 0; i < views.Length; i++)
        {
            if (i < viewList.Length)
            {
                if (!views[i].gameObject.active)
                    views[i].gameObject.SetActiveRecursively(true);

                viewList[i] = views[i];
            }
            else
            {
                if (views[i].gameObject.active)
                    views[i].gameObject.SetActiveRecursively(false);
            }
        }


		viewHeightHalf = height / 2;
        totalCount = _totalCount;

        LCTableViewCell unit = null;

        //--at Once
        if (shader != null)
        {
            // A temporary copy of the first cell supplies the textures for the shader materials
            // and is destroyed after the layout loop.
            unit = Instantiate(viewList[0]) as LCTableViewCell;
            FindRenderer(unit.transform);
        }


        for (int i = 0; i < viewList.Length; i++)
        {

			viewList[i].m_Transform = viewList[i].transform;
            viewList[i].m_Transform.parent = transform;
            viewList[i].m_Transform.localPosition = new Vector3(0, -i * height, 0);
            viewList[i].Refresh(this, i, i);

        }

        if (shader != null)
        {
            Destroy(unit.gameObject);
            SetRendererValue(transform);
        }
        SetFirstViews();
    }

    /// <summary>
    /// Walks every descendant of obj, not obj itself, creating one material per new main texture
    /// name; _Screen receives the view's bottom and top screen y and the screen height.
    /// </summary>
    void FindRenderer(Transform obj)
    {
        Vector4 range = new Vector4(viewRect.z, viewRect.w, Screen.height, 0);
        foreach (Transform child in obj)
        {
            if (child.renderer != null)
            {

                // A texture name already in the table keeps the material made for it first.
                if (!viewRenderers.Contains(child.renderer.material.mainTexture.name))
                {

                    Material mtl = new Material(shader);
                    mtl.mainTexture = child.renderer.material.mainTexture;
                    mtl.SetVector("_Screen", range);
                    viewRenderers.Add(child.renderer.material.mainTexture.name, mtl);
                }

            }

            FindRenderer(child);
        }
    }
    /// <summary>
    /// Gives each descendant renderer the shared material for its texture name; textures not
    /// collected by FindRenderer keep their material.
    /// </summary>
    void SetRendererValue(Transform obj)
    {

        foreach (Transform child in obj)
        {
            if (child.renderer != null)
            {
                if (viewRenderers.Contains(child.renderer.material.mainTexture.name))
                {
                    child.renderer.material = viewRenderers[child.renderer.material.mainTexture.name] as Material;
                }
            }

            SetRendererValue(child);
        }
    }

    /// <summary>
    /// A press starts a drag only inside viewRect; while it is held, each frame moves the cells by
    /// the vertical pointer change.
    /// </summary>
    void Update()
    {
        if (!_inputEnable)
            return;

        //touch detect
        if (Input.GetMouseButtonDown(0))
        {

            if (Input.mousePosition.x < viewRect.x || viewRect.y < Input.mousePosition.x)
            {
                isMouseDowned = false;
                return;
            }
            if (Input.mousePosition.y < viewRect.z || viewRect.w < Input.mousePosition.y)
            {
                isMouseDowned = false;
                return;
            }

            StopCoroutine("Co_viewMove");
            StopCoroutine("Co_MoveBack");
            isMouseDowned = true;
            prevMousePos = Input.mousePosition;
            mouseDownPos = Input.mousePosition;
            mouseDownTime = Time.time;
            return;

        }
        else if (Input.GetMouseButtonUp(0))
        {
            mouseUpPos = Input.mousePosition;
            // A quick release flings at half the average drag speed: 300 pixels upward in 0.5 s
            // gives 300 / (0.5 * 2) = 300 per second. A slower release only snaps back.
            float gap = Time.time - mouseDownTime;
            if (isMouseDowned)
            {
                if (gap < mouseMoveTimeLimit)
                    StartCoroutine("Co_viewMove", (mouseUpPos.y - mouseDownPos.y) / (gap * 2));
                else
                    StartCoroutine("Co_MoveBack");
            }
            isMouseDowned = false;
        }

        if (isMouseDowned)
        {
            viewMove(Input.mousePosition.y - prevMousePos.y);
            prevMousePos = Input.mousePosition;

        }

    }

    /// <summary>
    /// CanMove is called so cells get reused, but its result is not checked here, so a drag can
    /// pull the list past its ends; Co_MoveBack brings it back after release.
    /// </summary>
    public void viewMove(float step)
    {
        moveStep.y = step;

        CanMove(moveStep.y);

        foreach (LCTableViewCell unit in viewList)
        {
            unit.m_Transform.Translate(moveStep);
        }
    }
    /// <summary>
    /// Speed drops by dragAc each second, so a 2000 per second fling stops after about one second;
    /// it ends sooner when CanMove reports an end, and either way hands over to Co_MoveBack.
    /// </summary>
    IEnumerator Co_viewMove(float _speed)
    {

        float direction = (_speed < 0) ? -1 : 1;
        float speed = Mathf.Abs(_speed);

        while (speed > 0)
        {
            moveStep.y = direction * speed * Time.deltaTime;

            if (!CanMove(moveStep.y))
                break;

            foreach (LCTableViewCell unit in viewList)
            {
                unit.m_Transform.Translate(moveStep);
            }

            speed -= dragAc * Time.deltaTime;

            yield return null;

        }

        StartCoroutine("Co_MoveBack");

    }

    /// <summary>
    /// Rotates the pool down one place so the bottom cell becomes index 0, ready for reuse at the
    /// top.
    /// </summary>
    void ShiftRight()
    {
        LCTableViewCell[] tmpViewList = new LCTableViewCell[viewList.Length];

        for (int i = 0; i < viewList.Length - 1; i++)
        {
            tmpViewList[i + 1] = viewList[i];
        }
        tmpViewList[0] = viewList[viewList.Length - 1];
        viewList = tmpViewList;
    }
    /// <summary>
    /// Rotates the pool up one place so the top cell goes to the end, ready for reuse at the
    /// bottom.
    /// </summary>
    void ShiftLeft()
    {
        LCTableViewCell[] tmpViewList = new LCTableViewCell[viewList.Length];

        for (int i = 1; i < viewList.Length; i++)
        {
            tmpViewList[i - 1] = viewList[i];
        }
        tmpViewList[viewList.Length - 1] = viewList[0];
        viewList = tmpViewList;
    }

    /// <summary>
    /// Returns false only when the first or last row is in the pool and already past its limit in
    /// the direction of travel; otherwise, when an edge cell has left the view, it is moved to the
    /// opposite end and given a new row.
    /// </summary>
    bool CanMove(float direction)
    {
        LCTableViewCell first = viewList[0];
        LCTableViewCell last = viewList[viewList.Length - 1];

        //move down
        if (direction < 0)
        {
            //if end pos down edge
            if (last.m_Transform.localPosition.y < -(viewRangeHeightHalf + viewHeightHalf))
            {
                //if is last
                if (first.indexInTotalViews == 0)
                {
                    // At row 0 a downward move stops once the first cell is below the top slot at
                    // viewRangeHeightHalf - viewHeightHalf.
                    if (first.m_Transform.localPosition.y < viewRangeHeightHalf - viewHeightHalf)
                        return false;
                }
                //not last
                else
                {

                    // The bottom cell jumps above the top one by the whole pool height and shows
                    // the row one pool length earlier; with 5 cells, a bottom cell showing row 7
                    // becomes row 2 and moves up 5 cell heights.
                    ShiftRight();
                    last.Refresh(this, last.indexInTotalViews - viewList.Length, 0);
                    last.m_Transform.Translate(0, viewHeightHalf * 2 * viewList.Length, 0);
                }

            }

        }
        //move up
        else
        {
            //if start pos upper edge
            if (first.m_Transform.localPosition.y > viewRangeHeightHalf + viewHeightHalf)
            {
                //if is last
                if (last.indexInTotalViews == totalCount - 1)
                {
                    if (last.m_Transform.localPosition.y > -(viewRangeHeightHalf - viewHeightHalf))
                        return false;
                }
                //not last
                else
                {
                    ShiftLeft();
                    // The top cell drops below the bottom one by the whole pool height and shows
                    // the row one pool length later.
                    first.Refresh(this, first.indexInTotalViews + viewList.Length, viewList.Length - 1);
                    first.m_Transform.Translate(0, -viewHeightHalf * 2 * viewList.Length, 0);
                }

            }

        }

        return true;
    }

    /// <summary>
    /// Picks a direction from where the edge rows sit, slides all cells at a constant speed for
    /// moveBackTime to cover the gap, then sets exact positions with SetFirstViews or SetLastViews.
    /// </summary>
    IEnumerator Co_MoveBack()
    {

        if (viewList.Length == 0)
        {
            yield return null;
            yield break;
        }

        LCTableViewCell unitF = viewList[0];
        LCTableViewCell unitL = viewList[viewList.Length - 1];
        //any point left?
        //안짤려서 뒤를 채워주는
        float direction = 0;
        float speed = 0;


        // maybe accured when list is smaller than view
        if (unitF.indexInTotalViews == 0 )
        {
            // A positive distance means the first row sits below its top slot; e.g. slot 150 and
            // cell at 90 give distance 60 and a speed of 240 per second over 0.25 s.
            float distance = (viewRangeHeightHalf - viewHeightHalf) - unitF.m_Transform.localPosition.y;

            if ( distance > 0)
            {
                direction = 1;
                speed = Mathf.Abs(distance / moveBackTime);
            }
            else if ( unitL.indexInTotalViews == totalCount - 1 )
            {
                // With both the first and last rows in the pool and the first cell at or above its
                // slot, the list slides down by the distance.
                direction = -1;
                speed = Mathf.Abs(distance / moveBackTime);
            }
        }
        else if (unitL.indexInTotalViews == totalCount-1)
        {
            // A negative distance means the last row is above its bottom slot, so the list slides
            // down to it.
            float distance = -(viewRangeHeightHalf - viewHeightHalf) - unitL.m_Transform.localPosition.y;

            if (distance < 0)
            {
                direction = -1;
                speed = Mathf.Abs(distance / moveBackTime);
            }
        }




        float moveTimer = moveBackTime;
        if (direction != 0)
        {
            while (moveTimer > 0)
            {
                //move attach back
                moveStep.y = direction * speed * Time.deltaTime;

                foreach (LCTableViewCell unit in viewList)
                {
                    unit.m_Transform.Translate(moveStep);
                }

                moveTimer -= Time.deltaTime;
                yield return null;
            }


            //360도 돌릴때 처음에 처음위치로 붙어버리는경우 방지
            if( direction > 0 )
                SetFirstViews();
            if( direction < 0 )
                SetLastViews();
        }

    }


    /// <summary>
    /// Places the pool from the top slot downward with rows 0 to pool length minus one, discarding
    /// any scroll position.
    /// </summary>
    public void SetFirstViews()
    {

        int count = 0;
        float topLocation = (viewRangeHeightHalf - viewHeightHalf);

        foreach (LCTableViewCell unit in viewList)
        {
            unit.Refresh(this, count, count);
            moveStep.y = topLocation - (count * viewHeightHalf * 2);
            unit.m_Transform.localPosition = moveStep;
            count++;
        }

    }
    /// <summary>
    /// Fills the pool with the final rows, the bottom cell in the bottom slot; e.g. totalCount 20
    /// and 5 cells show rows 15 to 19. When the pool already holds both row 0 and the last row it
    /// lays out from the top instead.
    /// </summary>
    public void SetLastViews()
    {

        //마지막 cell부터 listing되었을 경우 moveBack의 lastView로 이동되는 느낌과 메모리상 큰 차이가 없으므로 setFirstViews수행.
        if (viewList[0].indexInTotalViews == 0 && viewList[viewList.Length - 1].indexInTotalViews == totalCount - 1)
        {
            SetFirstViews();
            return;
        }


        int count = totalCount - viewList.Length;
        int countTable = 0;

        // The top cell's y, chosen so the bottom cell lands on -(viewRangeHeightHalf -
        // viewHeightHalf).
        float lastLocation = -(viewRangeHeightHalf - viewHeightHalf) + (viewList.Length - 1) * viewHeightHalf * 2;
        foreach (LCTableViewCell unit in viewList)
        {
            unit.Refresh(this, count, countTable);
            moveStep.y = lastLocation - countTable * viewHeightHalf * 2;
            unit.m_Transform.localPosition = moveStep;
            count++;
            countTable++;
        }
    }

}
