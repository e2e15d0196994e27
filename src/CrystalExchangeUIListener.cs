/*
 * Runs a crystal-lab popup built around a SpinWheel gamble. Init creates the wheel on first use
 * and turns viewRange into a screen-space touch rectangle; InitListener then resets input, the
 * wheel state and the reward visuals. Update turns drags inside that rectangle into wheel speed
 * and turns a fast horizontal swipe into StartGamble. StartGamble charges gambleCost times
 * gambleMultiplier in gold before setting the wheel spinning. The RewardEffect methods fly a copy
 * of a won item toward the money or crystal counter, OnEffectEnd hides it again, and Exit returns
 * control to the owner popup.
 */
using UnityEngine;

/// <summary>
/// 크리스털 교환
/// </summary>
public class CrystalExchangeUIListener : LCEventListenerC, IPopup
{
    /// <summary>
    /// Id the reward fly effect is started with; OnEffectEnd matches it to clean up.
    /// </summary>
    private enum Effect_ID
    { 
        Reward = 0,
    }

    public LCEventListenerC m_Owner;
    public CashInfoUIListener m_CashInfo;
    public GameObject m_ListParent;

    // UI Top
    public LCEffectorC m_ResultEffect;
    public LCEffectorC m_ReadyEffect;

    // FadeOut
    public LCEffectorC m_EffectDoctor;
    public LCEffectorC m_EffectAssistant;
    public LCEffectorC m_EffectUnbeilevable;
    public Renderer m_BlackMaskRenderer;
    public Renderer m_Unbeilevable;
    public ParticleSystem m_GoodParticle;
 	
    public LCButtonC m_BtnFacebook;
	public LCEffectorC m_EffectFaceBookReward;
 	public LCTextC m_TextFaceBookReward;

    public LCTextC m_TxtLab;
    public LCTextC m_TxtCostValue;
    public LCTextC m_TxtCost;

    public LCEffectorC m_EffectReward_1; // bold
    public LCEffectorExC m_EffectReward_2; // fast

    private enum Button_ID
    {
        /// <summary>
        /// OnEvent casts eventID straight to this enum, so these values must equal the ids the
        /// buttons report.
        /// </summary>
        Back = 0,
        FaceBook,
        CostUp,
        CostDown,
    }
    

	public int GambleMultiplier
    {
        get
        {
            return gambleMultiplier;
        }
    }

	// SpinWheel Logic
    private Vector3 prevMousePos;
    private Vector3 mouseDownPos;
    private Vector3 mouseUpPos;
    private float mouseDownTime;
    private bool isMouseDowned;

    public SpinWheel m_SpinWheel;
    
    public Vector2 viewRange;
    /// <summary>
    /// Screen-space bounds of the wheel touch area, packed as x = left, y = right, z = bottom, w =
    /// top, and filled only on the first Init.
    /// </summary>
    private Vector4 viewRect;

    /// <summary>
    /// A release within 0.3 s that moved more than 100 pixels horizontally counts as a gamble
    /// swipe.
    /// </summary>
    private float spinEffectiveTime = 0.3f;
    private float spinEffectiveAmount = 100;

    /// <summary>
    /// Base gold price per spin; the charged cost is this times gambleMultiplier, so 1000 to 5000.
    /// </summary>
    private int gambleCost = 1000;
    private int gambleMultiplier = 1;

    #region LCEventListenerC
    // Touch Event
    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        // Buttons are inert while the wheel is gambling and react only to a completed tap.
        if (m_SpinWheel.m_IsGambling || eventType != TouchEventType.Down_And_Up)
        {
            return;
        }

        switch ((Button_ID)eventID)
        {
            case Button_ID.Back:
				UIController.Instance.PlaySFX("SFX_UI_BUTTON");
                Exit();
				break;            
            case Button_ID.FaceBook:
                ConnectFacebook();
                break;
            case Button_ID.CostDown:
                // The multiplier stays within 1..5, and each change refreshes the displayed cost
                // and the wheel.
                if (gambleMultiplier > 1)
                {
                    gambleMultiplier -= 1;
                    RefrashCost();
                }
                break;
            case Button_ID.CostUp:
                if (gambleMultiplier < 5)
                {
                    gambleMultiplier += 1;
                    RefrashCost();
                }
                break;
            default:
                break;
        }
    }
    public void Exit()
    {
        // The owner is reactivated before this popup is hidden; its InitListener then restores its
        // own listener setup before the stack is popped.
        m_Owner.gameObject.SetActiveRecursively(true);
        gameObject.SetActiveRecursively(false);

        //InitListener를 꼭 실행해 주세요, 같은 소유의 리스너를 세팅해줍니다.
        string temp = m_Owner.InitListener();
        PopupUIManager.ListPop();
    }
	public void RefrashCost()
    {
        // E.g. multiplier 3 shows 3000.
        m_TxtCostValue.Text = (gambleCost * gambleMultiplier).ToString();
        m_SpinWheel.Refrash();
    }


    // 효과가 끝났을 경우 호출됩니다.    
    public override void OnEffectEnd(int eventID)
    {
        Effect_ID effectID = (Effect_ID)eventID;
        switch (effectID)
        {
            case Effect_ID.Reward:
                m_EffectReward_1.StopEffect();
                // Returns the fly icon to its effect end scale and hides it, ready for the next
                // reward.
                m_EffectReward_1.m_Transfom.localScale = m_EffectReward_1.EffectTypes[0].m_EndValue;
                m_EffectReward_1.renderer.enabled = false;

                m_EffectReward_2.StopEffect();
                break;
        }
    }
	#endregion

    #region IPopup

    public void Init(LCEventListenerC owner)
    {
        m_Owner = owner;
        // The wheel and viewRect are set up only on the first Init. The wheel center is raised 15
        // units, and the corners are that center minus and plus half of viewRange (depth 2),
        // projected to screen pixels by the main camera.
        if (m_SpinWheel == null)
        {
            Vector3 wheelCenter = transform.position;
            wheelCenter.y += 15; // offset - 화면의 기준
            Vector3 copy;
            copy = Camera.mainCamera.WorldToScreenPoint(wheelCenter - new Vector3(viewRange.x, viewRange.y, 2) / 2);
            viewRect.x = copy.x;
            viewRect.z = copy.y;
            copy = Camera.mainCamera.WorldToScreenPoint(wheelCenter + new Vector3(viewRange.x, viewRange.y, 2) / 2);
            viewRect.y = copy.x;
            viewRect.w = copy.y;

            m_SpinWheel = gameObject.AddComponent<SpinWheel>();
            m_SpinWheel.Init(this);
        }

        gameObject.SetActiveRecursively(true);

        //이 팝업을 호출한 클래스의 이름을 넣어주면 됩니다.
        owner.gameObject.SetActiveRecursively(false);

        //InitListener를 꼭 실행해 주세요, 같은 소유의 리스너를 세팅해줍니다.
        InitListener();
        // Runs after InitListener so the cost label matches the multiplier, which is kept between
        // openings.
        RefrashCost();
    }
    
	// 팝업만의 리스너를 세팅 한다.
    public override string InitListener()
    {
        // Registers this popup's cash display as the current one, which popups such as the IAP
        // shop read.
        PopupUIManager.m_CurrentCashInfo = m_CashInfo;

        m_InputEnable = true;
        isMouseDowned = false;
        // Needs m_SpinWheel, so Init must create the wheel before this runs.
        m_SpinWheel.SetState(SpinWheelState.Neutral);
		
        m_TextFaceBookReward.m_MeshRenderer.enabled = false;
		m_EffectFaceBookReward.renderer.enabled = false;
        // Hides the Facebook button and disables its collider, so it takes no taps after this
        // reset.
        m_BtnFacebook.m_MeshRenderer.enabled = false;
        m_BtnFacebook.m_BoxCollider.enabled = false;

        m_EffectReward_1.StopEffect();
        m_EffectReward_1.m_Transfom.localScale = m_EffectReward_1.EffectTypes[0].m_EndValue;
        m_EffectReward_1.renderer.enabled = false;
		
        m_EffectReward_2.StopEffect();

        return "CrystalLab"; // 현재 어떤 UI타입인지 확인!
    }

    /// <summary>
    /// Returns the result and fade-out effects to the start value of their first effect type and
    /// hides them.
    /// </summary>
    public void InitEffect()
    {
        m_ResultEffect.StopEffect();
        m_ResultEffect.renderer.enabled = false;

        m_EffectAssistant.StopEffect();
        m_EffectAssistant.m_Transfom.localPosition = m_EffectAssistant.m_EffectTypes[0].m_StartValue;
        m_EffectAssistant.renderer.enabled = false;

        m_EffectDoctor.StopEffect();
        m_EffectDoctor.m_Transfom.localPosition = m_EffectDoctor.m_EffectTypes[0].m_StartValue;
        m_EffectDoctor.renderer.enabled = false;

        m_EffectUnbeilevable.StopEffect();
        m_EffectUnbeilevable.m_Transfom.localScale = m_EffectUnbeilevable.m_EffectTypes[0].m_StartValue;
        m_Unbeilevable.enabled = false;
    }
    #endregion


    #region Reward Effect
    /// <summary>
    /// Flies a copy of the won item from the item's position to the money counter. Effect 1 takes
    /// the item's texture and mesh, effect 2 moves it, and both run for effect_time seconds.
    /// </summary>
    public void RewardEffect_Money(GambleItem item, float effect_time)
    {
        Vector3 curPos =item.m_Transform.position; // Lab 위치
        Vector3 endPos = m_CashInfo.m_TxtBoxMoney.position;

        m_EffectReward_1.renderer.enabled = true;
        m_EffectReward_1.renderer.material.mainTexture = item.m_Renderer.material.mainTexture;
        m_EffectReward_1.GetComponent<MeshFilter>().mesh = item.m_MeshFilter.mesh;
        
        // Adjust Position
        endPos.z -= 10;
        // The target sits 10 nearer on z and 180 left of the money text box.
        endPos.x -= 180;

        // The start shares the target's depth so the flight stays in one z plane.
        curPos.z = endPos.z;

        m_EffectReward_2.m_EffectTypes[0].m_StartValue = curPos;
        m_EffectReward_2.m_EffectTypes[0].m_EndValue = endPos;
        
        m_EffectReward_1.EffectTypes[0].m_EffectTime = effect_time;
        m_EffectReward_2.m_EffectTypes[0].m_EffectTime = effect_time;

        m_EffectReward_2.StartEffect(0);
        // Started with the Reward id, the case OnEffectEnd handles to hide the icon.
        m_EffectReward_1.StartEffect((int)Effect_ID.Reward);
    }
    
    /// <summary>
    /// Same flight as RewardEffect_Money, but toward the crystal counter with a 120 left offset.
    /// </summary>
    public void RewardEffect_Crystal(GambleItem item, float effect_time)
    {
        Vector3 curPos = item.m_Transform.position; // Lab 위치
        Vector3 endPos = m_CashInfo.m_TxtBoxCrystal.position;
		
        m_EffectReward_1.renderer.enabled = true;
        m_EffectReward_1.renderer.material.mainTexture = item.m_Renderer.material.mainTexture;
        m_EffectReward_1.GetComponent<MeshFilter>().mesh = item.m_MeshFilter.mesh;
        
        // Adjust Position
        endPos.z -= 10;
        endPos.x -= 120;

        curPos.z = endPos.z;

        m_EffectReward_2.m_EffectTypes[0].m_StartValue = curPos;
        m_EffectReward_2.m_EffectTypes[0].m_EndValue = endPos;
        
        m_EffectReward_1.EffectTypes[0].m_EffectTime = effect_time;
        m_EffectReward_2.m_EffectTypes[0].m_EffectTime = effect_time;

        m_EffectReward_2.StartEffect(0);
        m_EffectReward_1.StartEffect((int)Effect_ID.Reward);
    }
	#endregion

    private void Update()
    {
        // Escape closes the popup only when no gamble is running.
        if (Input.GetKeyDown(KeyCode.Escape) && !m_SpinWheel.m_IsGambling)
        {
            PopupUIManager.ExitPopup();
        }

        if (m_SpinWheel.m_IsGambling || !m_InputEnable)
        {
            return;
        }
        
        if (Input.GetMouseButtonDown(0))
        {
            // 마우스버튼 좌표가 스핀휠 범위 안에 들어 있나?
            if (Input.mousePosition.x < viewRect.x || Input.mousePosition.x > viewRect.y ||
                Input.mousePosition.y < viewRect.z || Input.mousePosition.y > viewRect.w)
            {
                // A press outside the wheel rectangle is ignored, and so is its later release.
                isMouseDowned = false;
                return;
            }
            isMouseDowned = true;
            // Holding the wheel keeps it in TouchStick until release.
            m_SpinWheel.SetState(SpinWheelState.TouchStick);
            mouseDownTime = Time.time;
            mouseDownPos = Input.mousePosition;
            prevMousePos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            mouseUpPos = Input.mousePosition;
            float curMouseMoveTime = Time.time - mouseDownTime;
            if (isMouseDowned) // 마우스 입력 중인가.
            {
                // Add Impulse
                if (curMouseMoveTime < spinEffectiveTime && Mathf.Abs(mouseUpPos.x - mouseDownPos.x) > spinEffectiveAmount)
                { // gamble - 마우스를 움직였나.
                    // Passes swipe velocity in pixels per second: 200 pixels in 0.2 s gives 1000.
                    StartGamble((mouseUpPos.x - mouseDownPos.x) / curMouseMoveTime);
                }
                else
                {// Spin End
                    m_SpinWheel.SetState(SpinWheelState.Neutral);
                }
            }
            isMouseDowned = false;
        }
        else
        {
            if (isMouseDowned)
            {
                // While the wheel is held, horizontal movement becomes wheel speed, scaled by
                // ScreenSizeRatio and 7.
                float moveX = (Input.mousePosition.x - prevMousePos.x) * CameraSetManager.ScreenSizeRatio * 7;
                m_SpinWheel.SetSpeed(moveX);
                
                prevMousePos = Input.mousePosition;
            }
        }
    }

    public void StartGamble(float inputSpeed)
    {
        GameItem gold = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
        GameItem crystal = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);

        // Without a gold item nothing happens, and the wheel keeps its current state.
        if (gold == null) { return; }

        int cost = gambleCost * gambleMultiplier;
        if (gold.Remain < cost)
        {
            // 골드가 부족합니다.
            PopupUIManager.CreateNotEnoughUIPopup(this, null);
            // End Gamble
            m_SpinWheel.SetState(SpinWheelState.Neutral);
        }
        else
        {
            // Start Gamble
            float speed = Mathf.Clamp(inputSpeed, -720, 720);
            // Speed is clamped to ±720 before the charge, so 1000 becomes 720, while SetResult
            // below still receives the unclamped input.
            m_CashInfo.SubMoney(GameItemSubtractReason.Consume, cost, true);
            m_SpinWheel.SetState(SpinWheelState.FreeSpin);
            m_SpinWheel.SetSpeed(speed);
            m_SpinWheel.SetResult(inputSpeed);
        }
    }

    #region Facebook
    public void ConnectFacebook()
    {
        Debug.Log("Open URL");
    	Application.OpenURL(UIController.FaceBook_URL);
        // The URL opens on every call, but the gold reward is paid only once; the flag is set
        // before paying.
        if (UserStatus.IsGetFaceBookReward == false)
        {
            UserStatus.IsGetFaceBookReward = true;
            m_TextFaceBookReward.m_MeshRenderer.enabled = false;
            m_EffectFaceBookReward.renderer.enabled = false;
            m_EffectFaceBookReward.StopEffect();
            m_CashInfo.AddMoney(GameItemAddReason.Promotion, GlobalVariables.FaceBookReward, true);
        }
    }
    #endregion
}
