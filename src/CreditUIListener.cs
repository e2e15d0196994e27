/*
 * Shows a looping credits roll. Init builds one CreditCell per credits profile under a shared
 * parent and places each by its sequence number. CellPositionSet then makes room for long names
 * and fixes the scroll end. Every frame, Update moves the parent in one of three ways: it
 * auto-scrolls upward, follows a held drag, or starts a flick coroutine on a quick release.
 * viewMove wraps the position between m_InitPos_Y and m_EndPos_Y. Exit destroys the cells,
 * reactivates the owner and its listener, and pops the popup stack.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Help팝업에서 호출되는 크레딧팝업입니다.
/// </summary>
public class CreditUIListener : LCEventListenerC, IPopup
{
	/// <summary>
	/// Popup that opened this one; Init hides it, and Exit reactivates it and calls its
	/// InitListener.
	/// </summary>
	private LCEventListenerC	m_Owner;

    #region View Move
    // Device의 Input을 이곳에서 처리
    public bool m_IsMove;
    #endregion // View Move

    #region IPopup
    public void Init(LCEventListenerC owner)
    {
        gameObject.SetActiveRecursively(true);
        owner.gameObject.SetActiveRecursively(false);

        m_Owner = owner;
		
        m_CreditItemParent.localPosition = m_InitPos;
        m_EffectTVZizic.StartEffectAll();

        // m_EndPos_Y ends as the largest distance below the parent of any cell: with m_Gap -200,
        // sequence 9 lands at y -2000, giving 2000.
        m_EndPos_Y = 0;
        Vector3 initPos;
        initPos = new Vector3();
        foreach (Profile_Credits profile in ProfileDB.CreditsProfiles.Values)
        {
            int x = profile.Sequence;

            GameObject obj = Resources.Load(string.Format("Prefabs/GUI/CreditItem"), typeof(GameObject)) as GameObject;
            obj = (GameObject)Instantiate(obj);

            if (profile.Role != KeyChain.TEXT_Credits_ThanksTo && profile.Role != KeyChain.TEXT_Credits_Copyright)
            {
                initPos.x = (x % 2 != 0) ? m_LeftPos_X : m_RightPos_X;
			}
            else
            {
                initPos.x = 0;
			}
			// Rows step down by m_Gap per sequence number: sequence 0 sits at y -200, sequence 3
			// at y -800.
			initPos.y = m_Gap * (x + 1);
            m_EndPos_Y = (m_EndPos_Y < -initPos.y) ? -initPos.y : m_EndPos_Y;

            obj.transform.parent = m_CreditItemParent;
            obj.transform.localPosition = initPos;

			CreditCell cell = obj.GetComponent<CreditCell>();
			cell.Init(this, profile);

            m_ListCreditItem.Add(x, cell);
		}
        // The last entry in the list is nudged a further 100 units down.
        m_ListCreditItem[m_ListCreditItem.Count - 1].transform.Translate(0, -100, 0);

        // Adds 700 of slack past the lowest cell so the roll scrolls beyond it before wrapping,
        // e.g. 2000 becomes 2700.
        m_EndPos_Y += 700;

        GlobalVariables.CrushedDeveloperCount = 0;
        CellPositionSet();

        // Runs after CellPositionSet so it uses the adjusted end: an end of 2700 places
        // m_CreditAfreeca at y -2450.
        m_CreditAfreeca.localPosition = new Vector3(0, -m_EndPos_Y + 250, 0);

        UIController.Instance.ChangeBGM("CreditEtc");
    }
    #endregion

    #region CellPosition
    /// <summary>
    /// Walks cells in index order. A cell whose name wraps to more than 5 lines moves only the next
    /// cell down, by 50 units per extra line, so 7 lines shift it by 100. For the last cell, more
    /// than 2 lines recomputes the scroll end from its own position plus that line term and 700 of
    /// slack.
    /// </summary>
    public void CellPositionSet()
    {
        for (int i = 0; i < m_ListCreditItem.Count; ++i)
        {
            if(i < m_ListCreditItem.Count -1)
            {
                if(m_ListCreditItem[i].m_TxtName.m_LineCount > 5)
                {
                    Vector3 temp = m_ListCreditItem[i+1].transform.localPosition;
                    temp.y -= (m_ListCreditItem[i].m_TxtName.m_LineCount - 5) * 50;
                    m_ListCreditItem[i+1].transform.localPosition = temp;
                }

            }

            else
            {
                 if(m_ListCreditItem[i].m_TxtName.m_LineCount > 2)
                 {
                     m_EndPos_Y = -m_ListCreditItem[i].transform.localPosition.y + (m_ListCreditItem[i].m_TxtName.m_LineCount - 5) * 50 + 700;
                 }
            }
        }
    }
    #endregion


    #region LCEventListenerC
    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        // Any completed tap on this listener closes the credits.
        if(eventType == TouchEventType.Down_And_Up)
        {
            UIController.Instance.PlaySFX("SFX_UI_BUTTON");
            Exit();
        }
    }
    #endregion

    public void Exit()
    {
        // Every cell object is destroyed before the list is cleared, so the next Init rebuilds
        // from the profiles without leftovers.
        foreach (CreditCell item in m_ListCreditItem)
        {
            Destroy(item.gameObject);
        }
        m_ListCreditItem.ClearAll();

        UIController.Instance.ChangeBGM("title_06");

        gameObject.SetActiveRecursively(false);
        m_Owner.gameObject.SetActiveRecursively(true);

        //InitListener를 꼭 실행해 주세요, 같은 소유의 리스너를 세팅해줍니다.
        string temp = m_Owner.InitListener();
        PopupUIManager.ListPop();
    }

    public void RemoveCell(CreditCell cell)
    {
        GameObject.Destroy(cell.gameObject);
        this.m_ListCreditItem.RemoveOrdered(cell);
    }

	#region inspector value
    // 자세한 설명은 [Help State 혹은 UIController]을 참조하시기 바랍니다.
    public Transform m_CreditItemParent;
    public Transform m_CreditAfreeca;
    public LCEffectorC m_EffectTVZizic;
    private float m_Gap = -200;
    private float m_RightPos_X = 160;
    private float m_LeftPos_X = -160;
    private float m_EndPos_Y        = 0;
    private Vector3 m_InitPos = new Vector3(10, -250, 50);
    private float m_InitPos_Y = -350;

    /// <summary>
    /// Auto-scroll speed in units per second, applied in Update whenever no drag is held.
    /// </summary>
    private float m_CreditSpeed = 20;

    // Credit Item 정보
    public OrderedList<CreditCell> m_ListCreditItem = new OrderedList<CreditCell>();
	#endregion


     #region Input
    private Vector3 prevMousePos;
    private Vector3 mouseDownPos;
    private Vector3 mouseUpPos;
    private float mouseDownTime;
    private bool isMouseDowned;
    /// <summary>
    /// Releases shorter than this many seconds count as flicks and start Co_viewMove.
    /// </summary>
    private float mouseMoveTimeLimit = 0.8f;
     #endregion // Input
    #region View Move
    // Device의 Input을 이곳에서 처리
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PopupUIManager.ExitPopup();
        }

        if (Input.GetMouseButtonDown(0))
        {
            isMouseDowned = true;
            prevMousePos = Input.mousePosition;
            mouseDownPos = Input.mousePosition;
            mouseDownTime = Time.time;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            mouseUpPos = Input.mousePosition;
            float curMouseMoveTime = Time.time - mouseDownTime;
            if (isMouseDowned)
            {
                if (curMouseMoveTime < mouseMoveTimeLimit)
                {
                    //vec * 0.5초
                    StopCoroutine("Co_viewMove");
                    // Flick velocity is the vertical drag distance over twice the hold time,
                    // scaled to the screen: 300 pixels in 0.3 s gives 300 / 0.6 = 500 times
                    // ScreenSizeRatio.
                    StartCoroutine("Co_viewMove", (mouseUpPos.y - mouseDownPos.y) / (curMouseMoveTime * 2) * CameraSetManager.ScreenSizeRatio);
                }
            }
            isMouseDowned = false;
            m_IsMove = false;
            // Returning here skips the auto-scroll step on the release frame.
            return;
        }

        if (isMouseDowned)
        {
            viewMove((Input.mousePosition.y - prevMousePos.y) * CameraSetManager.ScreenSizeRatio);
            prevMousePos = Input.mousePosition;
        }
        else
        {
            // At 60 fps this is about 0.33 per frame, under viewMove's threshold of 1, so normal
            // auto-scroll does not set m_IsMove.
            viewMove(m_CreditSpeed * Time.deltaTime);
        }
    }
     #region Move (제한, Move(이동), Co_viewMove)
    public void viewMove(float step)
    {
        if(step > 1)
            m_IsMove = true;
        
        moveStep = m_CreditItemParent.localPosition;
        // Wraps instead of clamping: past m_EndPos_Y the parent jumps back to m_InitPos_Y (-350),
        // and below -350 it jumps to the end. The step itself is not applied on a wrapping frame.
        if (moveStep.y > m_EndPos_Y)
        {
            moveStep.y = m_InitPos_Y;
        }
        else if (moveStep.y < m_InitPos_Y)
        {
            moveStep.y = m_EndPos_Y;
        }
        else
        {
            moveStep.y += step;
        }
        m_CreditItemParent.localPosition = moveStep;
    }
    protected Vector3 moveStep;
        // 감가속
    protected float dragAc = 1000; // m/s * m/s
    protected float moveBackTime = 0.25f;
		// coroutine
	private System.Collections.IEnumerator Co_viewMove(float _speed)
	{
        // Splits the signed speed into direction and magnitude so the drag can shrink the
        // magnitude toward zero either way.
        float direction = (_speed < 0) ? -1 : 1;
        float speed = Mathf.Abs(_speed);
        while (speed > 0)
        {
            // vec = speed * Time.deltaTime;
            moveStep.y += direction * speed * Time.deltaTime;
            if (!CanMove(moveStep))
                break;
            // 가속
            m_CreditItemParent.localPosition = moveStep;
            // Move
            speed -= dragAc * Time.deltaTime;
            yield return null;
        }
	}
	// 이동할 수 있는 위치인지 제한
	public bool CanMove(Vector3 pos)
	{
		return false;
	}
     #endregion Move (제한, Move(이동), Co_viewMove)
    #endregion // View Move
}
