/*
 * Shows the in-app purchase shop. Init fills the prebuilt IAPCell list from the IAP profiles and
 * prices, and Update scrolls the list horizontally by drag, flick and bounce-back. A cell tap
 * selects a profile and calls AddCurrency, which credits coins and crystals, saves, checks
 * missions and closes the shop.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// IAP상점
/// </summary>
public class IAPUIListener : LCEventListenerC, IPopup
{   
    private enum Button_ID
    {
        Exit = 0,
    }
	
    // Iap Cell 정보
    public List<IAPCell> m_ListCell = new List<IAPCell>();
    /// <summary>
    /// Price per cell by index; Init pairs entry i with the i-th IAP profile.
    /// </summary>
    public float[] m_Costs = { 1000, 2000, 5000, 10000, 25000 };

    private CashInfoUIListener m_CashInfo;
    private LCEventListenerC m_Owner;

    #region View Move


    // Scrollview 안에 리스트 전체가 있는 위치 객체
    public Transform ListParent;
    public bool m_IsMove;
    /// <summary>
    /// CanMove accepts only an x strictly between m_PositionMin and m_PositionMax, and Co_MoveBack
    /// returns the list into that range.
    /// </summary>
    private float m_PositionMin = -450;
    private float m_PositionMax;
    #endregion // View Move

    #region Input
    private Vector3 prevMousePos;
    private Vector3 mouseDownPos;
    private Vector3 mouseUpPos;
    private float mouseDownTime;
    private bool isMouseDowned;
    private float mouseMoveTimeLimit = 0.8f;

    #endregion // Input
    #region 선택된 팩 구입
    private Profile_IAP m_SelectedIAP = null;
    #endregion // 선택된 팩 구입


    #region IPopup
    public void Init(LCEventListenerC owner)
    {
        m_Owner = owner;
        // Uses the cash display registered by the popup that set PopupUIManager.m_CurrentCashInfo.
        m_CashInfo = PopupUIManager.m_CurrentCashInfo;
        m_Owner.m_InputEnable = false;
        isMouseDowned = false;

        gameObject.SetActiveRecursively(true);
        
        // The scroll position is reset to x 0 on each opening, keeping its z.
        ListParent.position = new Vector3(0, 0, ListParent.position.z);

        int i = 0;
        foreach (Profile_IAP profile in ProfileDB.IAPProfiles.Values)
        {
            // i++ advances before the cost lookup, so i-1 is the same index: the first profile
            // gets cell 0 and 1000, the second cell 1 and 2000. There must be at least as many
            // cells and prices as profiles.
            m_ListCell[i++].Init(this, profile, m_Costs[i-1]);
        }

        InitListener();
    }
    #endregion

    #region LCEventListenerC
    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        if (eventType != TouchEventType.Down_And_Up)
        {
            return;
        }
        switch ((Button_ID)eventID)
        {
            case Button_ID.Exit:
                UIController.Instance.PlaySFX("SFX_UI_BUTTON");
                Exit();
                break;
        }
    }
    #endregion

    public void Exit()
    {
        // The owner's InitListener runs before this popup is hidden and popped.
        string temp = m_Owner.InitListener();
        gameObject.SetActiveRecursively(false);
        PopupUIManager.ListPop();
    }

    #region 선택된 팩 관련 메소드들
    public Profile_IAP selectedIAP
    { set {m_SelectedIAP = value; }}

    // 코인, 크리스탈 추가
    public void AddCurrency()
    {
        // Without a selected pack nothing happens. Each currency is added only if its amount is
        // positive, and the shop closes after the save and the mission check.
        if (m_SelectedIAP == null) return;
       
        if (m_SelectedIAP.IAPHandlerValue1 > 0)
            m_CashInfo.AddMoney(GameItemAddReason.Purchase, m_SelectedIAP.IAPHandlerValue1, true);

        if (m_SelectedIAP.IAPHandlerValue2 > 0)
            m_CashInfo.AddCrystal(GameItemAddReason.Purchase, m_SelectedIAP.IAPHandlerValue2, true);

        KeyValueManager.Save();
        MissionManager.CheckMissionComplete(MissionCheckSituation.OnIAP);

        Exit();
    }
    #endregion
    #region View Move
    // Device의 Input을 이곳에서 처리
    void Update()
    {
        if (!m_InputEnable) return;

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
                    StopCoroutine("Co_viewMove");
                    // A release under 0.8 s flicks with the horizontal distance over twice the
                    // hold time, so 400 pixels in 0.4 s gives 500; slower releases only bounce
                    // back into range.
                    StartCoroutine("Co_viewMove", (mouseUpPos.x - mouseDownPos.x) / (curMouseMoveTime * 2) * CameraSetManager.ScreenSizeRatio);
                }
                else
                {
                    StopCoroutine("Co_MoveBack");
                    StartCoroutine("Co_MoveBack");
                }
            }
            isMouseDowned = false;
            m_IsMove = false;
        }
        else
        {
            if (isMouseDowned)
            {
                viewMove((Input.mousePosition.x - prevMousePos.x) * CameraSetManager.ScreenSizeRatio);
                prevMousePos = Input.mousePosition;
            }
        }
    }

    #region Move (제한, Move(이동), Co_viewMove)
    public void viewMove(float step)
    {
        // Steps larger than 1 unit in either direction mark a drag, which IAPCell checks before
        // treating a tap as a purchase.
        if (Mathf.Abs(step) > 1)
            m_IsMove = true;
        
        // moveStep is refreshed from the current position here, so the coroutines continue from
        // where the drag left the list.
        moveStep = ListParent.position;
        moveStep.x += step;
        ListParent.position = moveStep;
    }
    protected Vector3 moveStep;
        // 감가속
    protected float dragAc = 1000; // m/s * m/s

        // coroutine
    private System.Collections.IEnumerator Co_viewMove(float _speed)
    {
        float direction = (_speed < 0) ? -1 : 1;
        float speed = Mathf.Abs(_speed);
        // Speed drops by dragAc, 1000 units per second each second, so a flick of 500 coasts about
        // half a second unless it leaves the allowed range first. Either way, Co_MoveBack runs
        // afterward.
        while (speed > 0)
        {
            // vec = speed * Time.deltaTime;
            moveStep.x += direction * speed * Time.deltaTime;
            if (!CanMove(moveStep))
                break;
            // 가속
            ListParent.position = moveStep;
            // Move
            speed -= dragAc * Time.deltaTime;
            yield return null;
        }

        StopCoroutine("Co_MoveBack");
        StartCoroutine("Co_MoveBack");
    }
    // 이동할 수 있는 위치인지 제한
    public bool CanMove(Vector3 pos)
    {
        if (pos.x>m_PositionMin && pos.x<m_PositionMax)
        {
            return true;
        }
        return false;
    }
    #endregion Move (제한, Move(이동), Co_viewMove)
        protected float moveBackTime = 0.25f;

        // coroutine
    public virtual System.Collections.IEnumerator Co_MoveBack()
    {
        float direction = 0;
        float speed = 0;

        if (moveStep.x < m_PositionMin)
        {
            // Speed covers the overshoot in moveBackTime: at x -550 with a minimum of -450, 100 /
            // 0.25 = 400 units per second back toward the range.
            speed = Mathf.Abs((moveStep.x - m_PositionMin) / moveBackTime);
            direction = 1;
        }
        else if (moveStep.x > m_PositionMax)
        {
            speed = Mathf.Abs((moveStep.x - m_PositionMax) / moveBackTime);
            direction = -1;
        }
        
        float moveTimer = moveBackTime;
        if (direction != 0)
        {
            while (moveTimer > 0)
            {
                moveStep.x += direction * speed * Time.deltaTime;
                // Stops once the list is back inside the range; in both cases it is then snapped
                // exactly to the bound on the overshoot side.
                if (CanMove(moveStep))
					break;
                
				ListParent.position = moveStep;
				moveTimer -= Time.deltaTime;
                yield return null;
            }

            if (direction < 0)
				moveStep.x = m_PositionMax;
            else
				moveStep.x = m_PositionMin;
            
			ListParent.position = moveStep;
        }
    }
    #endregion // View Move
}
