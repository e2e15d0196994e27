/*
 * Drives a vertically scrolling list of character cells next to three team slots. Init creates one
 * cell per non-team member at y = -Grid_x * index under m_CharListParent. Update then turns
 * pointer input into a list drag, a fling, or a drag of one cell onto a slot, choosing through
 * m_State. Scrolling shares moveStep between viewMove and the Co_viewMove, Co_MoveBack and
 * Co_FixedGrid coroutines, which keep the list inside m_CharSwipeMin..m_CharSwipeMax and snap it
 * to the grid. Indices into m_ListCharCell are looped over by m_UIOwner.NonTeamMember.Count, so
 * both lists must change together.
 */
using System.Collections;
using UnityEngine;
using System;

public class CharViewController : MonoBehaviour
{
    //0 = list 조정, 1 = cell 조정, 2 = wait

    private enum CharViewState
    {
        ListControl,
        CellControl,
        Wait
    }

    public CharUIListener m_UIOwner;
    public GameObject m_SelectIcon;
    public GameObject m_CharListParent;
    public Vector2 viewRange;
    public bool m_IsMove;
    /// <summary>
    /// Number of cells that fit in the view; the upper scroll bound counts only the cells beyond
    /// these.
    /// </summary>
    public int m_MaxCount = 4;
    public bool m_IsSelectedCell;
    /// <summary>
    /// Index into m_ListCharCell set through Select. A value of -1 means no cell, which makes
    /// Wait-state drags scroll the list.
    /// </summary>
    public int m_SelectedIndex = -1;
    /// <summary>
    /// A value of -1 at release sends the dragged cell back to its list position instead of into a
    /// slot.
    /// </summary>
    public int m_SlotIndex = -1;
    public ViewState m_CurViewState;
    public CharSlot[] m_CharSlot = new CharSlot[3];

    /// <summary>
    /// In Wait, the first drag movement decides between scrolling and dragging a cell; release
    /// resets the state.
    /// </summary>
    private CharViewState m_State = CharViewState.Wait;
    private int m_TeamMemberCount;
    /// <summary>
    /// Cells are added with priority 1 when locked and 0 otherwise, and AddItem reads these
    /// priorities to find where locked cells begin.
    /// </summary>
    private OrderedList<CharCell> m_ListCharCell = new OrderedList<CharCell>();
    public OrderedList<CharCell> ListCharCell { get { return m_ListCharCell; } set { m_ListCharCell = value; } }
    //터치 input 제한 처리
    private bool m_IsMouseDowned = false;
    //charListParent가 미는 제한값 체크.
    private Vector4 viewRect;
    /// <summary>
    /// Allowed local y range for m_CharListParent. With viewRange.y 400 and Grid_x 100 the minimum
    /// is 150; with 10 cells and m_MaxCount 4 the maximum is 100*6+150 = 750. With fewer than
    /// m_MaxCount cells the maximum falls below the minimum.
    /// </summary>
    private float m_CharSwipeMin;
    private float m_CharSwipeMax;
    private float Grid_x;

    //max속도 너무 빨라서 moveTimeRange를 둠.
    private float m_MouseMoveTimeLimit = 0.8f;
    /// <summary>
    /// Pointer position at the last movement, used for per-frame drag deltas.
    /// </summary>
    private Vector3 m_PrevMousePos;
    private Vector3 m_MouseDownPos;
    private Vector3 m_MouseUpPos;
    /// <summary>
    /// A release within m_MouseMoveTimeLimit seconds of this press counts as a fling.
    /// </summary>
    private float m_MouseDownTime;

    /// <summary>
    /// Deceleration applied to a fling speed, per second.
    /// </summary>
    private float dragAc = 1000f;//가속도
    /// <summary>
    /// Seconds Co_MoveBack takes to bring an overscrolled list back.
    /// </summary>
    private float moveBackTime = 0.25f;

    /// <summary>
    /// viewMove copies the list position into this field from the transform; the coroutines advance
    /// it and write it back.
    /// </summary>
    private Vector3 moveStep;
    private LCEffectorC m_SelectEffect;

    /// <summary>
    /// Draws viewRange around the object in the editor; OnEnable turns the same box into the touch
    /// area.
    /// </summary>
    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position, new Vector3(viewRange.x, viewRange.y, 1));
    }

    /// <summary>
    /// Restores the saved team. Each saved PC that is still in the non-team list and has at least
    /// one growth item fills the current slot, is marked selected, and is removed from the list
    /// without animation. slotIndex advances only when a slot is filled. Afterwards all cells are
    /// rebound, the bound is recomputed and the list is clamped.
    /// </summary>
    public void ConnectSaveData()
    {
        int slotIndex = 0;
        foreach (var connectPC in UserStatus.SelectedPlayerCharacters)
        {
            // The NonTeamMember index is used directly as the m_ListCharCell index below.
            int listIndex = m_UIOwner.NonTeamMember.IndexOf(connectPC);
            if (listIndex == -1)
                continue;
            //성장공식 아이템이 1개 이상 있어야 넣을 수 있음
            if (UserStatus.GetGameItemCount(ProfileDB.FindPCProfile(connectPC).GrowthLinkedItemID) <= 0)
                continue;

            if (m_CharSlot[slotIndex].m_IsEmpty)
            {
                m_UIOwner.Switch(listIndex, slotIndex);
                m_CharSlot[slotIndex].AddCell(m_ListCharCell[listIndex]);
                m_CharSlot[slotIndex].m_IsEmpty = false;
                m_ListCharCell[listIndex].m_IsSelected = true;
                RemoveItem_LoadData(m_ListCharCell[listIndex]);
                ++slotIndex;
            }
        }

        for (int i = 0; i < m_UIOwner.NonTeamMember.Count; ++i)
        {
            m_ListCharCell[i].Refresh(i);
        }
        m_CharSwipeMax = Grid_x * (m_UIOwner.NonTeamMember.Count - m_MaxCount) + m_CharSwipeMin;
        // Snaps to the minimum when the list is below it or when there are too few cells to scroll
        // (min above max); otherwise clamps to the maximum.
        if (m_CharListParent.transform.localPosition.y < m_CharSwipeMin || m_CharSwipeMin > m_CharSwipeMax)
        {
            m_CharListParent.transform.localPosition = new Vector3(m_CharListParent.transform.localPosition.x, m_CharSwipeMin, m_CharListParent.transform.localPosition.z);
            m_CurViewState = ViewState.Last;
        }
        else if (m_CharListParent.transform.localPosition.y > m_CharSwipeMax)
        {
            m_CharListParent.transform.localPosition = new Vector3(m_CharListParent.transform.localPosition.x, m_CharSwipeMax, m_CharListParent.transform.localPosition.z);
            m_CurViewState = ViewState.First;
        }
        m_UIOwner.m_TeamMission.TeamRefrash(m_UIOwner.TeamMember);
    }

    public void TeamMemberChange()
    {
    }

    void OnEnable()
    {
        // Projects the box corners to screen pixels each time the object is enabled. viewRect
        // holds xMin, xMax, yMin, yMax for the press test in Update.
        var halfSize = new Vector3(viewRange.x, viewRange.y, 2) / 2;
        var camera = Camera.mainCamera;
        var v1 = camera.WorldToScreenPoint(transform.position - halfSize);
        var v2 = camera.WorldToScreenPoint(transform.position + halfSize);
        viewRect = new Vector4(v1.x, v2.x, v1.y, v2.y);
    }

    public void AddUpgradeTeamGroup(CharSlot slot)
    {
        if (slot.m_Cell == null)
            return;
    }

    /// <summary>
    /// Resets the slots and scroll range for the owner's state and puts the list at its minimum;
    /// viewMove(0) then copies that position into moveStep so later coroutines start from it.
    /// </summary>
    public void ChangeOwnerState()
    {
        if (m_UIOwner.m_State == CharUIState.Select)
        {
            m_TeamMemberCount = 0;
            for (int i = 0; i < m_CharSlot.Length; i++)
            {
                m_CharSlot[i].Refrash();
            }
            m_CharSwipeMin = viewRange.y * 0.5f - Grid_x * 0.5f;
            m_CharSwipeMax = Grid_x * (m_UIOwner.NonTeamMember.Count - m_MaxCount) + m_CharSwipeMin;
            m_CharListParent.transform.localPosition = new Vector3(0, m_CharSwipeMin, 0);
        }
        else if (m_UIOwner.m_State == CharUIState.Upgrade)
        {
            for (int i = 0; i < m_CharSlot.Length; i++)
            {
                AddUpgradeTeamGroup(m_CharSlot[i]);
            }
            m_CharSwipeMin = viewRange.y * 0.5f - Grid_x * 0.5f;
            m_CharSwipeMax = Grid_x * (m_UIOwner.NonTeamMember.Count - m_MaxCount) + m_CharSwipeMin;
            m_CharListParent.transform.localPosition = new Vector3(0, m_CharSwipeMin, 0);
        }
        viewMove(0);

        for (int i = 0; i < m_UIOwner.NonTeamMember.Count; i++)
        {
            m_ListCharCell[i].Init();
        }

    }

    /// <summary>
    /// Must run before the other methods: it stores the owner and the cell height Grid_x, computes
    /// the scroll range, and creates one UI_CharCell per non-team member plus the hidden selection
    /// icon.
    /// </summary>
    public void Init(CharUIListener m_uiOwner, float itemSize)
    {
        m_UIOwner = m_uiOwner;
        Grid_x = itemSize;

        m_CharSwipeMin = viewRange.y * 0.5f - itemSize * 0.5f;
        m_CharSwipeMax = Grid_x * (m_UIOwner.NonTeamMember.Count - m_MaxCount) + m_CharSwipeMin;

        m_CharListParent.transform.localPosition = new Vector3(0, m_CharSwipeMin, 0);
        m_SelectedIndex = -1;
        if (m_UIOwner.m_State == CharUIState.Select)
        {
            for (int i = 0; i < m_CharSlot.Length; i++)
            {
                m_CharSlot[i].gameObject.SetActiveRecursively(true);
            }

        }
        else if (m_UIOwner.m_State == CharUIState.Upgrade)
        {
            for (int i = 0; i < m_CharSlot.Length; i++)
            {
                AddUpgradeTeamGroup(m_CharSlot[i]);
            }
        }

        for (int i = 0; i < m_UIOwner.NonTeamMember.Count; i++)
        {
            var _newObject = Instantiate(Resources.Load("Prefabs/GUI/UI_CharCell")) as GameObject;
            _newObject.transform.parent = m_CharListParent.transform;
            // Cell i sits Grid_x below cell i-1, so raising m_CharListParent by Grid_x reveals one
            // more cell.
            _newObject.transform.localPosition = new Vector3(0, -Grid_x * i, 0);
            CharCell _charCell = _newObject.GetComponent<CharCell>();
            _charCell.Init(this, i);
            m_ListCharCell.Add((_charCell.m_IsLocked ? 1 : 0), _charCell);
        }

        m_SelectIcon = Instantiate(Resources.Load("Prefabs/GUI/UI_Character_Select")) as GameObject;
        m_SelectEffect = m_SelectIcon.GetComponent<LCEffectorC>();
        m_SelectIcon.renderer.enabled = false;

        viewMove(0);
    }

    //model 데이터가 바뀜.
    public void Refresh()
    {
        for (int i = 0; i < m_UIOwner.NonTeamMember.Count; ++i)
        {
            m_ListCharCell[i].Refresh(i);
        }
        // The cell count may have changed, so the bound is recomputed and Co_MoveBack pulls the
        // list back into range.
        m_CharSwipeMax = Grid_x * (m_UIOwner.NonTeamMember.Count - m_MaxCount) + m_CharSwipeMin;
        StartCoroutine("Co_MoveBack");
    }

    //모델 데이터는 바뀌지 않고 view영역에서 index만 바뀜. Stat,equip에서는 Refresh()를 호출할 필요가 없고, 호출하면 안됨.
    public void Refresh(int index)
    {
        m_ListCharCell[index].Refresh(index);
    }


    /// <summary>
    /// Removes a cell that went into a slot and animates the cells after it up one place. When the
    /// view is in Last, the list parent is first raised by Grid_x in world space.
    /// </summary>
    public void RemoveItem(CharCell item)
    {
        m_ListCharCell.RemoveOrdered(item);

        //마지막 카드를 넘기고 있을 경우 뷰를 영역 밖으로 한 칸 정도 이동시킴
        if (m_CurViewState == ViewState.Last)
        {
            var CharListParentPos = m_CharListParent.transform.position;
            CharListParentPos.y += Grid_x;
            m_CharListParent.transform.position = CharListParentPos;

            // Starts at the removed cell's m_indexTotal; each following cell now sits one index
            // earlier.
            for (int i = item.m_indexTotal; i < m_ListCharCell.Count; ++i)
            {
                StartCoroutine("Co_ReturnCell", i);
            }
        }
        else
        {
            for (int i = item.m_indexTotal; i < m_ListCharCell.Count; ++i)
            {
                StartCoroutine("Co_ReturnCell", i);
            }
        }

        Refresh();
    }

    /// <summary>
    /// Same removal as RemoveItem, but the following cells are placed at once and deselected, with
    /// no coroutines and no Co_MoveBack.
    /// </summary>
    public void RemoveItem_LoadData(CharCell item)
    {
        m_ListCharCell.RemoveOrdered(item);

        for (int i = item.m_indexTotal; i < m_ListCharCell.Count; ++i)
        {
            Vector3 pos = new Vector3(0, -Grid_x * i, 0);
            m_ListCharCell[i].transform.localPosition = pos;
            m_ListCharCell[i].m_IsSelected = false;
        }


        for (int i = 0; i < m_UIOwner.NonTeamMember.Count; ++i)
        {
            m_ListCharCell[i].Refresh(i);
        }
        m_CharSwipeMax = Grid_x * (m_UIOwner.NonTeamMember.Count - m_MaxCount) + m_CharSwipeMin;
    }


    /// <summary>
    /// Returns a cell from a slot to the list with priority 0, hides the selection icon and
    /// reparents the cell under the list.
    /// </summary>
    public void AddItem(CharCell item)
    {
        m_SelectIcon.renderer.enabled = false;
        m_ListCharCell.Add(0, item);
        item.m_IsSelected = false;
        item.transform.parent = m_CharListParent.transform;
        //잠금상태가 아닌 카드가 추가될 경우 카드 리스트의 첫번째에 배치
        if (item.m_IsLocked != true)
        {
            // Stops one index before the first entry with priority above 0 and animates from there
            // to the end. When no such entry exists, only the last index is animated.
            bool lockChk = false; //잠금상태가 아닌 카드 시작한 index 찾음.
            int no = 0;
            for (no = 0; no < m_ListCharCell.Count; no++)
            {
                if (lockChk == false
                    && m_ListCharCell.GetPriority(no) > 0)
                {
                    lockChk = true;
                    no--;
                    break;
                }
            }

            if (lockChk == true)
            {
                for (; no < m_ListCharCell.Count; no++)
                {
                    StartCoroutine("Co_ReturnCell", no);
                }
            }
            if (lockChk == false)
            {
                StartCoroutine("Co_ReturnCell", (m_ListCharCell.Count - 1));
            }
        }
        //잠금 상태의 카드가 추가될 경우 카드 리스트의 제일 마지막에 배치
        else
        {
            StartCoroutine("Co_ReturnCell", (m_ListCharCell.Count - 1));
        }
        Refresh();
    }

    /// <summary>
    /// Puts slotItem at listItem's position, takes over its m_indexTotal and animates it into
    /// place.
    /// </summary>
    public void ChangeItem(CharCell listItem, CharCell slotItem)
    {
        slotItem.m_IsSelected = false;
        slotItem.transform.parent = m_CharListParent.transform;
        m_ListCharCell[m_ListCharCell.IndexOf(listItem)] = slotItem;
        slotItem.m_indexTotal = listItem.m_indexTotal;
        StartCoroutine("Co_ReturnCell", slotItem.m_indexTotal);
        Refresh();
    }


    public void Select(int index)
    {
        m_SelectedIndex = index;
    }

    /// <summary>
    /// Unlocked cells get the selection icon at z -100, and the owner is told which PC was chosen.
    /// Locked cells open the buy popup, which during the tutorial is limited to the football PC.
    /// </summary>
    public void SelectSlot(CharCell cell)
    {
        if (!cell.m_IsLocked)
        {
            m_SelectIcon.renderer.enabled = true;
            m_SelectIcon.transform.parent = cell.transform;
            m_SelectIcon.transform.localPosition = new Vector3(0, 0, -100);

            m_SelectEffect.StartEffect(0);

            m_UIOwner.SelectCharCell(cell.m_Data.ID);
        }
        else
        {
            if (!m_UIOwner.m_WaitingTutorial || cell.m_Data.ID == KeyChain.PC_Football)
                m_UIOwner.CreateBuyPCPopup(cell.m_Data.ID, cell.m_indexTotal);
        }
    }

    /// <summary>
    /// Negative IDs are ignored. If the matching cell is locked, the icon goes to the first list
    /// cell instead.
    /// </summary>
    public void ShowSelectIcon(int pcID)
    {
        if (pcID < 0)
            return;

        var cell = FindCharCellByPCID(pcID);

        if (cell.m_IsLocked)
            cell = m_ListCharCell[0];


        m_SelectIcon.renderer.enabled = true;
        m_SelectIcon.transform.parent = cell.transform;
        m_SelectIcon.transform.localPosition = new Vector3(0, 0, -100);

        m_SelectEffect.StartEffect(0);
    }

    //pcID로 현재 보여지는 차례대로 있는 pc인덱스를 찾음. db의 PC인덱스와는 별개
    public int FindIndexByPCID(int pcID)
    {
        for (int i = 0; i < m_ListCharCell.Count; ++i)
        {
            if (m_ListCharCell[i].m_Data.ID == pcID)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Slots are searched before the list; returns null when no cell matches.
    /// </summary>
    public CharCell FindCharCellByPCID(int pcID)
    {
        foreach (var slot in m_CharSlot)
        {
            if (slot.m_Cell != null)
            {
                if (slot.m_Cell.m_Data.ID == pcID)
                    return slot.m_Cell;
            }
        }
        foreach (var cell in m_ListCharCell)
        {
            if (cell.m_Data.ID == pcID)
                return cell;
        }

        return null;
    }


    /// <summary>
    /// Handles Escape, then pointer input. A press counts only inside viewRect, movement is
    /// dispatched by m_State, and release finishes a fling, a move back or a slot drop.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // For Escape event.
            if (m_UIOwner.m_WaitingTutorial)
            {
                RRInappBillingPluginKit.Escape();
            }
            else if (!PopupUIManager.ExitPopup())
            {
                UIController.Instance.ChangeUI(UI_STATE.StageSelect);
            }
        }

        // While the owner disables input, nothing below runs, including release handling.
        if (m_UIOwner.m_InputEnable == false) return;
        if (Input.GetMouseButtonDown(0)) //input down
        {
            //view제한영역안에 들어왔는지 체크
            if (Input.mousePosition.x < viewRect.x || viewRect.y < Input.mousePosition.x)
            {
                m_IsMouseDowned = false;
                return;
            }
            if (Input.mousePosition.y < viewRect.z || viewRect.w < Input.mousePosition.y)
            {
                m_IsMouseDowned = false;
                return;
            }
            m_IsMouseDowned = true;
            m_PrevMousePos = Input.mousePosition;
            m_MouseDownPos = Input.mousePosition;
            m_MouseDownTime = Time.time;
        }
        if (Input.GetMouseButtonUp(0))//input up
        {
            if (m_State == CharViewState.ListControl)
            {
                m_MouseUpPos = Input.mousePosition;
                if (m_IsMouseDowned)
                {
                    // Fling speed is the press-to-release y distance divided by twice the hold
                    // time. For example, 300 pixels in 0.25 s gives 600, which dragAc 1000 brings
                    // to zero in 0.6 s.
                    float moveTime = Time.time - m_MouseDownTime;
                    if (moveTime < m_MouseMoveTimeLimit)
                    {
                        StopCoroutine("Co_viewMove");
                        StartCoroutine("Co_viewMove", (float)(m_MouseUpPos.y - m_MouseDownPos.y) / (moveTime * 2));
                    }
                    else
                    {
                        StopCoroutine("Co_MoveBack");
                        StartCoroutine("Co_MoveBack");
                    }
                }

            }
            else if (m_State == CharViewState.CellControl)
            {
                // No slot under the pointer, so the cell animates back to its list position.
                if (m_SlotIndex == -1)
                {
                    StartCoroutine("Co_ReturnCell", m_SelectedIndex);
                }
                else
                {
                    // An empty slot takes the cell and the list closes the gap; an occupied slot
                    // swaps through ChangeCell instead.
                    if (m_CharSlot[m_SlotIndex].m_IsEmpty)
                    {
                        m_UIOwner.Switch(m_SelectedIndex, m_SlotIndex);
                        SelectSlot(m_ListCharCell[m_SelectedIndex]);

                        /* 시작 PC변수에 팀을 등록*/
                        m_CharSlot[m_SlotIndex].AddCell(m_ListCharCell[m_SelectedIndex]);
                        RemoveItem(m_ListCharCell[m_SelectedIndex]); //여기서 새로고침을 해줌
                    }
                    else
                    {
                        m_UIOwner.Switch(m_SelectedIndex, m_SlotIndex);
                        SelectSlot(m_ListCharCell[m_SelectedIndex]);
                        m_CharSlot[m_SlotIndex].ChangeCell(m_ListCharCell[m_SelectedIndex]);
                    }
                    m_SlotIndex = -1;
                }
            }

            m_IsMouseDowned = false;

            // In Select mode the next drag starts undecided; otherwise it goes straight to list
            // scrolling.
            if (m_UIOwner.m_State == CharUIState.Select)
                m_State = CharViewState.Wait;
            else
                m_State = CharViewState.ListControl;

            m_SelectedIndex = -1;
            m_IsSelectedCell = false;
        }

        //드래그 or MouseOver
        //input down이 감지되었을 때
        if (m_IsMouseDowned)
        {
            //현재 마우스 위치가 이전과 비교하여 변화가 없을 경우 skip.
            if (Input.mousePosition == m_PrevMousePos) return;

            switch (m_State)
            {
                case CharViewState.CellControl:
                    CellControl();
                    break;
                case CharViewState.ListControl:
                    viewMove(Input.mousePosition.y - m_PrevMousePos.y);
                    break;
                case CharViewState.Wait:

                    // Nav guide on부터 PC 강제 선택
                    if (m_UIOwner.m_WaitingTutorial == true)
                    {
                        // During the tutorial, only the football PC's cell can be dragged; other
                        // drags do nothing.
                        if (m_ListCharCell.Count > m_SelectedIndex && m_SelectedIndex >= 0 && m_ListCharCell[m_SelectedIndex].m_Data.ID == KeyChain.PC_Football)
                        {
                            m_State = CharViewState.CellControl;
                            CellControl();
                        }
                    }
                    else
                    {
                        var mouseVector = (Input.mousePosition - m_PrevMousePos).normalized;

                        // Scrolls unless horizontal movement clearly dominates. Direction (0.3,
                        // 0.95) gives 0.3 < 0.45 and scrolls; (0.6, 0.8) gives 0.6 >= 0.3 and
                        // drags the cell. With no selected cell it always scrolls.
                        if (Mathf.Abs(mouseVector.x) < Mathf.Abs(mouseVector.y) - 0.5f || m_SelectedIndex < 0)
                        {
                            m_State = CharViewState.ListControl;
                        }
                        else
                        {
                            m_State = CharViewState.CellControl;
                            CellControl();
                        }
                    }

                    break;
            }

            // Updated only after a movement, so the next delta is measured from here.
            m_PrevMousePos = Input.mousePosition;
        }
    }

    /// <summary>
    /// Moves the selected cell to the pointer's world position with z forced to 500 and marks it as
    /// dragged.
    /// </summary>
    private void CellControl()
    {
        var coordPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        coordPoint.z = 500;
        m_ListCharCell[m_SelectedIndex].transform.position = coordPoint;
        m_ListCharCell[m_SelectedIndex].m_IsSelected = true;
        m_IsSelectedCell = true;
    }

    //m_IsMouseDowned == false 일 때
    private IEnumerator Co_ReturnCell(int index)
    {
        // The target is the cell's grid position, y = -Grid_x * index. The cell moves at most 100
        // units per fixed step and is deselected on arrival.
        int returnIndex = index;
        Vector3 returnPos = new Vector3(0, -Grid_x * returnIndex, 0);
        m_ListCharCell[returnIndex].m_CurrentPos = returnPos;
        if (m_ListCharCell.Count > returnIndex)
        {
            while (m_ListCharCell[returnIndex].transform.localPosition != returnPos)
            {
                m_ListCharCell[returnIndex].transform.localPosition = Vector3.MoveTowards(m_ListCharCell[returnIndex].transform.localPosition, returnPos, 100f);
                yield return new WaitForFixedUpdate();
            }
            m_ListCharCell[returnIndex].m_IsSelected = false;
        }

        yield return null;
    }

    //CharView의 뷰가 드래그에 따라 밀림.
    public void viewMove(float step)
    {
        // A step over one pixel marks the list as moving until Co_MoveBack clears m_IsMove.
        if (Mathf.Abs(step) > 1.0f)
        {
            m_IsMove = true;
        }

        // Reloading from the transform keeps moveStep in step with any other change to the list
        // position.
        moveStep = m_CharListParent.transform.localPosition;
        // The screen-pixel delta becomes design units through ScreenSizeRatio.
        moveStep.y += step * CameraSetManager.ScreenSizeRatio;


        m_CharListParent.transform.localPosition = moveStep;
    }

    //TouchUp(드래그 멈춤)
    private IEnumerator Co_viewMove(float _speed)
    {
        // Moves in the fling direction and loses dragAc*deltaTime speed per step. On leaving the
        // range, the transform keeps the last in-range position while moveStep holds the overshoot
        // for Co_MoveBack to read.
        float direction = (_speed < 0) ? -1 : 1;
        float speed = Mathf.Abs(_speed);
        while (speed > 0)
        {
            moveStep.y += direction * speed * Time.deltaTime;

            if (CanMove(moveStep) == false)
                break;

            m_CharListParent.transform.localPosition = moveStep;
            speed -= dragAc * Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        StopCoroutine("Co_MoveBack");
        StartCoroutine("Co_MoveBack");
    }

    /// <summary>
    /// True only strictly inside the range. A position equal to either bound is not movable, and
    /// neither is any position when max &lt;= min.
    /// </summary>
    public bool CanMove(Vector3 pos)
    {
        if (pos.y > m_CharSwipeMin && pos.y < m_CharSwipeMax)
            return true;
        return false;
    }

    //TouchUp, Doned된 상태에서 제한 영역을 넘어 섰을 경우 Co_MoveBack이 호출되고
    //원래의 자리까지 부드럽게 돌아감
    private IEnumerator Co_MoveBack()
    {
        // Below the minimum the list returns upward, above the maximum it returns downward, and in
        // between control passes to Co_FixedGrid.
        float direction = 0;
        float speed = 0;
        float pos = moveStep.y;

        if (pos <= m_CharSwipeMin)
        {
            m_CurViewState = ViewState.Last;
            // Speed is chosen so the distance is covered in moveBackTime.
            speed = Mathf.Abs(pos - m_CharSwipeMin) / moveBackTime;
            direction = 1;
        }
        else if (pos >= m_CharSwipeMax)
        {
            // With fewer than 4 cells there is nothing to scroll, so the distance is measured to
            // the minimum.
            if (m_ListCharCell.Count < 4)
            {
                speed = Mathf.Abs(pos - m_CharSwipeMin) / moveBackTime;
            }
            else
            {
                speed = Mathf.Abs(pos - m_CharSwipeMax) / moveBackTime;
            }
            m_CurViewState = ViewState.First;
            direction = -1;
        }
        else
        {
            m_CurViewState = ViewState.Middle;
            StopCoroutine("Co_FixedGrid");
            StartCoroutine("Co_FixedGrid");
        }

        float moveTimer = moveBackTime;

        if (direction != 0)
        {
            while (moveTimer > 0)
            {
                moveStep.y += direction * speed * Time.deltaTime;

                // Stops as soon as the list is strictly inside the range or the time runs out.
                if (CanMove(moveStep) == true)
                    break;

                m_CharListParent.transform.localPosition = moveStep;
                moveTimer -= Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }

            // Snaps to the maximum when returning downward with more than 4 cells, otherwise to
            // the minimum.
            if (direction < 0 && m_ListCharCell.Count > 4)
            {
                moveStep.y = m_CharSwipeMax;
            }
            else
            {
                moveStep.y = m_CharSwipeMin;
            }
            m_CharListParent.transform.localPosition = moveStep;
        }

        // m_IsMove is cleared only after the frame ends.
        yield return new WaitForEndOfFrame();
        m_IsMove = false;
    }

    // CharCell이 있는 ListView는 스크롤하면 그리드의 오른쪽 위에서부터 차례차례 표시됨
    // 단, 세로로 꽉차지 않고 2줄 이상 있을 때 스크롤하지 않은 상황에서는 왼쪽 끝점 for문의 시작부가 왼쪽 아래가 됨
    // Y축의 왼쪽 아래는 0부터, Y축의 오른쪽 위는 (Count - 4) 값을 곱하여 구한다
    // 이 함수는 스크롤이 멈추었을 때 CharCell이 적은 갯수를 중앙으로 생각하고 내림/올림 되어 보여지는 첫 번째 CharCell의 인덱스를
    // 체크하여 ListView의 위치를 변경해 주는 함수입니다
    // 포진 본부에 리스트가 한 줄로 들어가는 CharCell 그리드의 갯수가 4칸으로 고정 되어 있어 가능한 구현 방식입니다

    private IEnumerator Co_FixedGrid()
    {
        // Aligns the list to a whole cell step counted from m_CharSwipeMax.
        float moveTime = 1f;
        float direction = 0;
        float speed = 0;
        float fixedGrid = 0;

        float currentPos = moveStep.y - m_CharSwipeMax;
        // Inside the range currentPos is negative, and C# % keeps that sign, so gap lies between
        // -Grid_x and 0. With Grid_x 100 and max 750, y 620 gives gap -30 and snaps up to 650,
        // while y 680 gives gap -70 and snaps down to 650.
        float gap = currentPos % Grid_x;

        if (gap != 0)
        {
            if (Mathf.Abs(gap) < Grid_x * 0.5f)
            {
                fixedGrid = moveStep.y - gap;
                speed = Mathf.Abs(moveStep.y - gap) / moveTime;
                direction = 1;
            }
            else
            {
                fixedGrid = moveStep.y - (Grid_x + gap);
                speed = Mathf.Abs(moveStep.y - (Grid_x + gap)) / moveTime;
                direction = -1;
            }
        }

        float moveTimer = moveTime;

        if (direction != 0)
        {
            while (moveTimer > 0)
            {
                moveStep.y += direction * speed * Time.deltaTime;

                // Stops once the target is passed or after one second; the exact target is then
                // set.
                if (direction == -1 && moveStep.y < fixedGrid)
                    break;
                if (direction == 1 && moveStep.y > fixedGrid)
                    break;

                m_CharListParent.transform.localPosition = moveStep;
                moveTimer -= Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            moveStep.y = fixedGrid;
            m_CharListParent.transform.localPosition = moveStep;
        }
    }
}
