/*
 * Shows a popup with a PC's portrait, skill icons, skill names and descriptions, and biography.
 * Init hides the owner and turns off its input, and Exit restores the owner and resets the scroll.
 * SetInfomation stacks the sections from their text line counts and derives the scroll range
 * m_Min..m_Max. Update scrolls the content while the pointer is held. On release it either starts
 * Co_viewMove for a short flick or Co_MoveBack to settle. Both end by snapping any overshoot back
 * inside the range.
 */
using UnityEngine;
using System.Collections;

public class CharDetailUIListener : LCEventListenerC, IPopup {
	
	public LCTextC m_TxtPCFullName;
	public LCTextC[] m_TxtSkillFullName = new LCTextC[3];
	public LCTextC m_TxtBiography;

	public LCTextLineC[] m_TxtSkill_Desc = new LCTextLineC[3];
	public LCTextLineC m_TxtBiography_Desc;

	public Transform m_SplitBar;
	public Transform m_Parent;
	public Transform m_Skill1;
	public Transform m_Skill2;
	public Transform m_Assist;
	public Transform m_Biography;

	public Renderer m_IconPC;
	public Renderer m_IconSkill1;
	public Renderer m_IconSkill2;
	public Renderer m_IconAssist;
	
	public Renderer m_ArrowUp;
	public Renderer m_ArrowDown;

	/// <summary>
	/// This is the gap between sections in layout units. m_Min is the resting scroll height that
	/// Exit returns to, and SetInfomation recomputes m_Max.
	/// </summary>
	private float m_ItemLineSpace = 150f;
	private float m_Min = 180f;
	private float m_Max = 3000f;
	private float m_TxtLineSpace;

	private LCEventListenerC m_Owner;

	private Vector3 prevMousePos;
	private Vector3 mouseDownPos;
	private Vector3 mouseUpPos;
	private float mouseDownTime;
	private bool isMouseDowned;
	/// <summary>
	/// Presses shorter than this many seconds count as flicks that keep scrolling; longer ones only
	/// settle back into range.
	/// </summary>
	private float mouseMoveTimeLimit = 0.8f;
	
	protected Vector3 moveStep;
	/// <summary>
	/// These are the flick deceleration in units per second each second, and the seconds
	/// Co_MoveBack takes to return into range.
	/// </summary>
	protected float dragAc = 1000f;
	protected float moveBackTime = 0.25f;

	public override void OnEvent(int eventID, TouchEventType eventType) {
		if(eventType == TouchEventType.Down_And_Up) {
			UIController.Instance.PlaySFX("SFX_UI_BUTTON");
			Exit();
		}
	}

	public void Exit() {
		// The scroll is reset to the top so the next opening starts there. The owner is then
		// reactivated and re-initialised before this popup hides and leaves the popup list.
		m_Parent.localPosition = new Vector3(m_Parent.localPosition.x, m_Min, m_Parent.localPosition.z);
		m_Owner.gameObject.SetActiveRecursively(true);
		string currentUIListenerName = m_Owner.InitListener();

		gameObject.SetActiveRecursively(false);

		PopupUIManager.ListPop();
	}

	public void Init(LCEventListenerC owner) {
		m_Owner = owner;
		// The owner's input stays off while the popup is open. Exit calls the owner's InitListener
		// afterwards.
		m_Owner.m_InputEnable = false;
		owner.gameObject.SetActiveRecursively(false);
		gameObject.SetActiveRecursively(true);
		SetLanguage();
		isMouseDowned = false;
		m_InputEnable = true;
		mouseDownTime = 0;
		mouseMoveTimeLimit = 0.8f;
	}

	public void SetLanguage()
	{
		// Any language other than the three below keeps FONTLANGUAGE.MAX and leaves line spacing,
		// width and m_TxtLineSpace unchanged.
		FONTLANGUAGE fontLang = FONTLANGUAGE.MAX;
		
		switch(UserStatus.Language)
		{
		case LanguageType.En_US :
			m_TxtSkill_Desc[0].m_LineSpace = 1f;
			m_TxtSkill_Desc[1].m_LineSpace = 1f;
			m_TxtSkill_Desc[2].m_LineSpace = 1f;
			m_TxtBiography_Desc.m_LineSpace = 1f;
			
			m_TxtSkill_Desc[0].m_LineWidth = 52;
			m_TxtSkill_Desc[1].m_LineWidth = 52;
			m_TxtSkill_Desc[2].m_LineWidth = 52;
			m_TxtBiography_Desc.m_LineWidth = 52;
			
			m_TxtLineSpace = 45f;
			fontLang = FONTLANGUAGE.ENGLISH;
			break;
			
		case LanguageType.Ko_KR :
			m_TxtSkill_Desc[0].m_LineSpace = 1.3f;
			m_TxtSkill_Desc[1].m_LineSpace = 1.3f;
			m_TxtSkill_Desc[2].m_LineSpace = 1.3f;
			m_TxtBiography_Desc.m_LineSpace = 1.3f;
			
			m_TxtSkill_Desc[0].m_LineWidth = 35;
			m_TxtSkill_Desc[1].m_LineWidth = 35;
			m_TxtSkill_Desc[2].m_LineWidth = 35;
			m_TxtBiography_Desc.m_LineWidth = 35;
			
			m_TxtLineSpace = 45f;
			fontLang = FONTLANGUAGE.KOREAN;
			break;

		case LanguageType.Ja_JP :
			m_TxtSkill_Desc[0].m_LineSpace = 0.9f;
			m_TxtSkill_Desc[1].m_LineSpace = 0.9f;
			m_TxtSkill_Desc[2].m_LineSpace = 0.9f;
			m_TxtBiography_Desc.m_LineSpace = 0.9f;

			m_TxtSkill_Desc[0].m_LineWidth = 28;
			m_TxtSkill_Desc[1].m_LineWidth = 28;
			m_TxtSkill_Desc[2].m_LineWidth = 28;
			m_TxtBiography_Desc.m_LineWidth = 28;

			m_TxtLineSpace = 45f;
			fontLang = FONTLANGUAGE.JAPANESE;
			break;	
		}
		m_TxtPCFullName.m_FontLanguage = fontLang;
		m_TxtSkillFullName[0].m_FontLanguage = fontLang;
		m_TxtSkillFullName[1].m_FontLanguage = fontLang;
		m_TxtSkillFullName[2].m_FontLanguage = fontLang;
		m_TxtBiography.m_FontLanguage = fontLang;
		
		m_TxtSkill_Desc[0].m_FontLanguage = fontLang;
		m_TxtSkill_Desc[1].m_FontLanguage = fontLang;
		m_TxtSkill_Desc[2].m_FontLanguage = fontLang;
		m_TxtBiography_Desc.m_FontLanguage = fontLang;
	}

	public void SetInfomation(int pcID) {
		Profile_PC profile = ProfileDB.FindPCProfile(pcID);

		Data_ReservableUnit reservableUnitData = DataDB.FindObjectData(pcID) as Data_ReservableUnit;

		m_IconPC.material.mainTexture = Resources.Load(string.Format("Textures/BattleUI/Face/{0}_CLASSIC_NORMAL", reservableUnitData.FacialSet), typeof(Texture2D)) as Texture2D;
		m_IconSkill1.material.mainTexture = Resources.Load(string.Format("Textures/BattleUI/Skill/skill_01_{0}", reservableUnitData.FacialSet), typeof(Texture2D)) as Texture2D;
		m_IconSkill2.material.mainTexture = Resources.Load(string.Format ("Textures/BattleUI/Skill/skill_02_{0}", reservableUnitData.FacialSet), typeof(Texture2D)) as Texture2D;

		m_TxtPCFullName.Text = TextDB.FindText(profile.FullName).ToUpper();
		int j = 0;
		// The default skill is skipped, so non-default skills fill the three name and description
		// slots in order. For skills [default, A, B], only slots 0 and 1 are written.
		for(int i = 0; i < reservableUnitData.Skills.Count; i ++){
			if(reservableUnitData.Skills[i].ID == reservableUnitData.DefaultSkill){
				continue;
			}
			m_TxtSkillFullName[j].Text = TextDB.FindText(reservableUnitData.Skills[i].FullName);
			m_TxtSkill_Desc[j].Text = TextDB.FindText(reservableUnitData.Skills[i].Description);
			j++;
		}
		m_TxtBiography.Text = TextDB.FindText(KeyChain.TEXT_UI_Biography);
		m_TxtBiography_Desc.Text = TextDB.FindText(profile.Biography);
		//bio.lineCount 문제로 미리 한 번 돌림;
		m_TxtBiography_Desc.Text = m_TxtBiography_Desc.Text;
		m_TxtBiography_Desc.Text = m_TxtBiography_Desc.Text;
		m_TxtBiography_Desc.Text = m_TxtBiography_Desc.Text;
		m_TxtBiography_Desc.Text = m_TxtBiography_Desc.Text;
		m_TxtBiography_Desc.Text = m_TxtBiography_Desc.Text;
		//margin
		Vector3 pos = m_Skill1.transform.localPosition;
		// Each section sits below the one before it by its description height plus the gap. A
		// three-line skill at 45 per line puts the next section 135 + 150 = 285 lower.
		pos.y -= m_TxtSkill_Desc[0].m_LineCount * m_TxtLineSpace + m_ItemLineSpace;
		m_Skill2.transform.localPosition = pos;

		pos = m_Skill2.transform.localPosition;
		pos.y -= m_TxtSkill_Desc[1].m_LineCount * m_TxtLineSpace + m_ItemLineSpace;
		m_Assist.transform.localPosition = pos;

		pos = m_Assist.transform.localPosition;
		pos.y -= m_TxtSkill_Desc[2].m_LineCount * m_TxtLineSpace + m_ItemLineSpace;
		m_SplitBar.transform.localPosition = pos;

		pos = m_SplitBar.transform.localPosition;
		pos.y -= m_ItemLineSpace;
		m_Biography.transform.localPosition = pos;

		// PosY is the bottom of the biography text. The scroll range is its depth less the 400-unit view.
		float PosY = pos.y + m_TxtBiography_Desc.m_Transform.localPosition.y - m_TxtBiography_Desc.m_LineCount * m_TxtLineSpace;
		// A PosY of -1000 gives m_Max = 180 + |-1000 + 400| = 780, and a PosY of -300 gives 280.
		m_Max = m_Min + Mathf.Abs(PosY + 400);
	}

	private void Update()
	{
		// Escape is checked before the input guard, so it closes the popup even while input is
		// disabled.
		if(Input.GetKeyDown(KeyCode.Escape)) PopupUIManager.ExitPopup();
		if(!m_InputEnable) return;

		if(Input.GetMouseButtonDown(0)) {
			isMouseDowned = true;
			prevMousePos = Input.mousePosition;
			mouseDownPos = Input.mousePosition;
			mouseDownTime = Time.time;
		} else if(Input.GetMouseButtonUp(0)) {
			mouseUpPos = Input.mousePosition;

			float deltaTime = Time.time - mouseDownTime;

			if(isMouseDowned)
			{
				if(deltaTime < mouseMoveTimeLimit) { // 마우스 버튼을 누른 시간이 지정한 드래그 시간보다 짧을 때
					StopCoroutine("Co_viewMove");
					// The flick speed is the drag distance over twice the press time, scaled to
					// the screen. A 200-unit drag in 0.4 s starts at 250, and Co_viewMove then
					// slows it by 1000 per second.
					StartCoroutine("Co_viewMove", ((mouseUpPos.y - mouseDownPos.y)/(deltaTime * 2) * CameraSetManager.ScreenSizeRatio));
				} else { // 마우스 버튼을 누른 시간이 지정한 드래그 시간보다 길 때	
					StopCoroutine("Co_MoveBack");
					StartCoroutine("Co_MoveBack");
				}
			}
			
			isMouseDowned = false;
		}

		if(isMouseDowned) {
			// While the pointer is held, the content follows its vertical movement each frame,
			// scaled the same way.
			viewMove((Input.mousePosition.y - prevMousePos.y) * CameraSetManager.ScreenSizeRatio);
			prevMousePos = Input.mousePosition;
		}
	}

	public void viewMove(float step)
	{
		// The arrows are set from moveStep as it stood before this step. The new position is then
		// applied without limits, and Co_MoveBack brings it back after release.
		if(moveStep.y < m_Min) 
		{
			m_ArrowUp.enabled = false;
		} 
		else if (moveStep.y > m_Max)
		{
			m_ArrowDown.enabled = false;
		} 
		else 
		{
			if(m_Max - moveStep.y > 10) m_ArrowDown.enabled = true;
			if(moveStep.y - m_Min > 10) m_ArrowUp.enabled = true;
		}

		moveStep = m_Parent.localPosition;
		moveStep.y += step;
		
		m_Parent.localPosition = moveStep;
	}

	IEnumerator Co_viewMove(float _speed)
	{
		// Speed drops linearly each frame. The loop ends at zero or when CanMove reports a bound,
		// and the settle-back then always starts.
		float direction = (_speed < 0) ? -1 : 1;
		float speed = Mathf.Abs(_speed);
		while(speed > 0)
		{
			moveStep.y += direction * speed * Time.deltaTime;
			if(!CanMove(moveStep))break;
			m_Parent.localPosition = moveStep;
			speed -= dragAc * Time.deltaTime;
			yield return null;
		}

		StopCoroutine("Co_MoveBack");
		StartCoroutine("Co_MoveBack");
	}

	public bool CanMove(Vector3 pos) 
	{
		// Reaching either bound hides that side's arrow and stops motion. Inside the range, an
		// arrow shows once more than 10 units remain toward its bound.
		if(pos.y <= m_Min)
		{
			m_ArrowUp.enabled = false;
			return false;
		} 
		else if (pos.y >= m_Max) 
		{
			m_ArrowDown.enabled = false;
			return false;
		} 
		else
		{
			if(m_Max - pos.y > 10)m_ArrowDown.enabled = true;
			if(pos.y - m_Min > 10)m_ArrowUp.enabled = true;
			return true;
		}
	}

	IEnumerator Co_MoveBack()
	{	
		float direction = 0;
		float speed = 0;
		// For example, resting at 130 with m_Min 180 gives a speed of 50 / 0.25 = 200 upward.
		// Inside the range the direction stays 0 and nothing moves.
		if(moveStep.y < m_Min)
		{
			speed = Mathf.Abs(moveStep.y - m_Min) / moveBackTime;
			direction = 1;
		} 
		else if(moveStep.y > m_Max)
		{
			speed = Mathf.Abs(moveStep.y - m_Max) / moveBackTime;
			direction = -1;
		}
		
		float moveTimer = moveBackTime;
		if(direction != 0) 
		{
			while(moveTimer > 0)
			{
				moveStep.y += direction * speed * Time.deltaTime;
				if(CanMove(moveStep))break;
				m_Parent.localPosition = moveStep;
				moveTimer -= Time.deltaTime;
				yield return null;	
			}

			// Whatever the loop did, the position ends exactly on the bound it was returning to.
			if(direction > 0) 
			{
				moveStep.y = m_Min;
			} 
			else 
			{
				moveStep.y = m_Max;
			}

			m_Parent.localPosition = moveStep;
		}
	}
}
