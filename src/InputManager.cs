/*
 * Turns touches into move, drag-move and attack orders and draws the markers that show them. Each
 * Update raycasts new touch begins and ends into a queue, then places the drag, target and
 * force-attack markers. LogicUpdate drains that queue through the handler registered for the
 * current Free or Drag state. Handlers set flags that later Updates read: a press on the player
 * sets m_IsSelectPC in LogicUpdate, and a following Moved touch in Update switches to Drag.
 * Holding a press past GameConstants.ForceAttackWaitTime may fire a skill at the pressed point,
 * and the release then issues nothing else.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputManager : MonoBehaviour, ILogicalObject
{
    /// <summary>
    /// Key for m_StateDelegates: Free handles taps and held presses, and Drag waits for the release
    /// that ends a drag from the player.
    /// </summary>
    enum InputState
    {
        Free,
        Drag
    }
    delegate void InputStateDelegate(InputData data);

    //Drag
    bool m_IsDragging = false;
    /// <summary>
    /// Set when a press lands on the player, so that UpdateInput switches to Drag on the next Moved
    /// touch; every release clears it.
    /// </summary>
    bool m_IsSelectPC = false;
    /// <summary>
    /// Starts true and is reset to true on every release; a press on an Unknown or LoadingScreen
    /// object, or a fired force attack, sets it false so that the release issues no move or attack.
    /// </summary>
    bool m_IsBG = true;

    //ForceAttack
    bool m_IsForceAttack = false;
    /// <summary>
    /// Reset to 0 on each arming press; ForceAttackUpdate adds real seconds to it while
    /// m_IsForceAttack holds.
    /// </summary>
    float m_ForceAttackWaitTime = 0.5f;
    /// <summary>
    /// Clipped screen point of the press that armed the force attack.
    /// </summary>
    Vector2 m_ForceAttackPosition;

    /// <summary>
    /// Filled by UpdateInput during Update and emptied by ProcessInput during LogicUpdate; only
    /// touches whose raycast hit something are queued.
    /// </summary>
    List<InputData> m_Inputs = new List<InputData>();

    GameObject m_BeginMarker;
    GameObject m_EndMarker;
    /// <summary>
    /// Empty wrapper around the line prefab instance; Update positions, scales and rotates the
    /// wrapper, not the instance.
    /// </summary>
    GameObject m_MarkerLine;

    GameObject m_MoveMarker;
    GameObject m_AttackMarker;
    GameObject m_ForceAttackMarker;
    GameObject m_TargetMarker;

    TriggerManager m_TriggerManager;
    ObjectManager m_ObjectManager;

    /// <summary>
    /// Must hold an entry for every InputState, or ProcessInput's lookup throws; Awake registers
    /// both.
    /// </summary>
    Dictionary<InputState, InputStateDelegate> m_StateDelegates = new Dictionary<InputState, InputStateDelegate>();

    InputState m_State = InputState.Free;

    /// <summary>
    /// Index of the player press within its frame's queue, not a finger ID; the Drag handler acts
    /// only on a release with the same index.
    /// </summary>
    int m_DragTouchIndex = 0;
    /// <summary>
    /// Overwritten each Update with the player's position whenever a player exists, so drag length
    /// is measured from where the player stands now.
    /// </summary>
    LogicalVector2 m_DragBeginPosition;
    /// <summary>
    /// Set from the clipped touch point on Began and Moved touches; it drives the end marker and
    /// the line.
    /// </summary>
    LogicalVector2 m_DragEndPosition;
    
    /// <summary>
    /// These four flags gate which orders input may issue; a false m_ForceMoveCastable also hides
    /// the drag markers and sends Drag back to Free.
    /// </summary>
    public bool m_ForceAttackCastable = true;
    public bool m_TargetAttackCastable = true;
    public bool m_ForceMoveCastable = true;
    public bool m_MoveCastable = true;
    
    public void Awake()
    {
        // With multitouch off, Input.touches reports at most one touch, so each frame queues at
        // most one input.
        Input.multiTouchEnabled = false;

        m_TriggerManager = TriggerManager.Instance;
        m_ObjectManager = TriggerManager.ObjectManagerInstance;

        //Set Markers
        GameObject marker = ResourceManager.FindPrefabByName("FX_Marker");
        // Every marker starts hidden and is parented to the stage, whose local space Update uses
        // when it assigns player and ToScreenPosition coordinates straight to localPosition.
        if (marker != null)
        {
            // 출발지
            m_BeginMarker = Instantiate(marker) as GameObject;
            m_BeginMarker.active = false;
            m_BeginMarker.transform.parent = m_TriggerManager.Stage.transform;

            // 도착지
            m_EndMarker = Instantiate(marker) as GameObject;
            m_EndMarker.active = false;
            m_EndMarker.transform.parent = m_TriggerManager.Stage.transform;

            // 무브 마커
            m_MoveMarker = Instantiate(marker) as GameObject;
            m_MoveMarker.active = false;
            m_MoveMarker.transform.parent = m_TriggerManager.Stage.transform;

            // Saved scale of the move marker; the move animation shrinks back to it and the
            // force-attack animation also ends on it.
            originalScale = m_MoveMarker.transform.localScale;
        }
        
        // 라인 마커
        GameObject markerLine = ResourceManager.FindPrefabByName("FX_MarkerLine");
        if (markerLine != null)
        {
            // The line instance goes inside an empty parent so the transform changes in Update act
            // on the parent.
            m_MarkerLine = new GameObject();
            GameObject line = Instantiate(markerLine) as GameObject;
            line.transform.parent = m_MarkerLine.transform;
            m_MarkerLine.active = false;
            m_MarkerLine.transform.parent = m_TriggerManager.Stage.transform;
        }
        
        GameObject markerForceAttack = ResourceManager.FindPrefabByName("FX_Marker_ForceAttack");
        if (markerForceAttack != null)
        {
            // 강제 어택 마커
            m_ForceAttackMarker = Instantiate(markerForceAttack) as GameObject;
            m_ForceAttackMarker.active = false;
            m_ForceAttackMarker.transform.parent = m_TriggerManager.Stage.transform;

            // 일반 공격 마커
            m_AttackMarker = Instantiate(markerForceAttack) as GameObject;
            m_AttackMarker.active = false;
            m_AttackMarker.transform.parent = m_TriggerManager.Stage.transform;
        }
      
        GameObject markerTarget = ResourceManager.FindPrefabByName("FX_Marker_Target");
        if (markerTarget != null)
        {
            // 타겟 마커
            m_TargetMarker = Instantiate(markerTarget) as GameObject;
            m_TargetMarker.active = false;
            m_TargetMarker.transform.parent = m_TriggerManager.Stage.transform;

            // Kept so UpdateTargetMarker can restart the effect each time the marker reappears.
            m_TargetEffect = m_TargetMarker.GetComponent<LCEffectorC>();
        }

        m_TriggerManager = TriggerManager.Instance;
        
        m_StateDelegates.Add(InputState.Free, InputStateDelegate_Free);
        m_StateDelegates.Add(InputState.Drag, InputStateDelegate_Drag);
    }

    /// <summary>
    /// Clamps y into [StageScreenBottom, StageScreenTop]; with bounds 0 and 400, -20 becomes 0 and
    /// 450 becomes 400.
    /// </summary>
    public float ClampPositionY(float val)
    {
        if (val < GlobalVariables.StageScreenBottom)
            return GlobalVariables.StageScreenBottom;
        if (val > GlobalVariables.StageScreenTop)
            return GlobalVariables.StageScreenTop;
        return val;
    }

    /// <summary>
    /// Input is read before the markers are placed so they use this frame's drag end; the queued
    /// inputs are acted on only later, in LogicUpdate.
    /// </summary>
    public void Update()
    {
        UpdateInput();

        LogicComponent playerCharacter = m_ObjectManager.CurrentPC;

        if (playerCharacter != null) m_DragBeginPosition = playerCharacter.Position;

        // The markers show only while dragging from an existing player with force move allowed;
        // otherwise the else branch hides all three.
        if (m_State == InputState.Drag && m_ForceMoveCastable && playerCharacter != null)
        {
            // 출발지 마커 사용
            m_BeginMarker.active = true;
            Vector3 transPos = playerCharacter.transform.localPosition;
            transPos.z = VisualConstants.BeginMarkerZ;
            m_BeginMarker.transform.localPosition = transPos;

            // 도착지 마커 사용
            m_EndMarker.SetActiveRecursively(true);
            // The end point is clamped to the stage's vertical bounds so the marker stays on
            // screen when the finger leaves them; the line below also uses this clamped point.
            Vector3 screenPos = m_DragEndPosition.ToScreenPosition();
            screenPos.y = ClampPositionY(screenPos.y);
            screenPos.z = VisualConstants.EndMarkerZ;
            m_EndMarker.transform.localPosition = screenPos;

            // 라인 마커 사용
            m_MarkerLine.SetActiveRecursively(true);

            //      트랜스폼(위치)
            Vector3 mid = transPos + screenPos;
            mid.Scale(new Vector3(0.5f, 0.5f, 0.5f));
            mid.z = VisualConstants.MarkerLineZ;
            m_MarkerLine.transform.localPosition = mid;
            
            //      트랜스폼(크기)
            Vector3 len = m_MarkerLine.transform.localScale;
            Vector3 temp = transPos - screenPos;
            temp.z = 0.0f;
            float vectorLength = temp.magnitude;
            // Only x is stretched, by length / 16: a 160-unit drag gives an x scale of 10.
            len[0] = vectorLength / 16.0f;
            m_MarkerLine.transform.localScale = len;

            //      트랜스폼(각도)
            float slope = 0;
            float compX = transPos.x - screenPos.x;
            float compY = transPos.y - screenPos.y;
            // Atan2 times 57.29578 (180/π) gives degrees: begin (0,0) and end (0,100) give
            // atan2(-100, 0) = -90°. When compY is 0 the angle stays 0 whichever way the line
            // points.
            if (compY != 0.0f)
            {
                slope = Mathf.Atan2(compY, compX) * 57.29578f;
            }
            m_MarkerLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, slope));
        }
        else
        {
            m_BeginMarker.active = false;
            m_EndMarker.active = false;
            m_MarkerLine.SetActiveRecursively(false);
        }
        // The target and force-attack updates run every frame, whatever the drag state.
        UpdateTargetMarker();

        ForceAttackUpdate();
    }

    public void LogicUpdate()
    {
        ProcessInput();
    }

    public static Vector2 ClipScreenPosition(Vector2 screenPosition)
    {
        // Removes the screen margins, then scales: x 100 with margin 20 and ratio 0.5 gives 40.
        return new Vector2((screenPosition.x - CameraManager.ScreenSizeMarginX) * CameraManager.ScreenSizeRatio,
                           (screenPosition.y - CameraManager.ScreenSizeMarginY) * CameraManager.ScreenSizeRatio);
    }

    void UpdateInput()
    {
        // UpdateInput
        List<InputData> datas = new List<InputData>();

        // Moved touches are never queued; they only move the drag end and may switch to Drag.
        foreach (Touch touch in Input.touches)
        {
            // 태치 시작
            if (touch.phase == TouchPhase.Began)
            {
                InputData data = new InputData(true, touch.position);
                datas.Add(data);
                // A press also sets the drag end, so a drag's first frame starts from the pressed
                // point.
                m_DragEndPosition = LogicalVector2.CreatePosition(data.ClippedPosition);
            }
            // 드래그 끝남.
            else if (touch.phase == TouchPhase.Ended)
            {
                datas.Add(new InputData(false, touch.position));
            }
            //일반적인 드래그.
            else if (touch.phase == TouchPhase.Moved)
            {
                // 주인공을 클릭했으면
                if (m_IsSelectPC)
                {
                    // 드래그 입력 받을 준비.
                    m_State = InputState.Drag;
                    // Starting a drag cancels the force attack that the player press armed.
                    m_IsForceAttack = false;
                }
                Vector2 pixelPos = ClipScreenPosition(touch.position);
                m_DragEndPosition = LogicalVector2.CreatePosition(pixelPos);
            }
        }
        for (int i = 0; i < datas.Count; i++)
        {
            InputData data = datas[i];
            // Presses and releases raycast against different layer masks, so a press and its
            // release can hit different objects.
            int layerMask = data.IsDown ? GameConstants.InputMask_BeginTouch : GameConstants.InputMask_EndTouch;
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(data.ScreenPosition), out hit, Mathf.Infinity, layerMask))
            {
                InputListener listener = hit.transform.gameObject.GetComponent<InputListener>();
                // TouchIndex is the entry's position in this frame's list.
                data.TouchIndex = i;
                data.Logic = hit.transform.gameObject.GetComponent<LogicComponent>();
                data.TargetObject = hit.transform.gameObject;
                if (listener != null) data.ListenerType = listener.m_Type;
                else data.ListenerType = InputListenerType.Unknown;
                m_Inputs.Add(data);
            }
        }
    }

    /// <summary>
    /// Armed by a press in the Free state; once the held time passes
    /// GameConstants.ForceAttackWaitTime it fires at most once and disarms.
    /// </summary>
    void ForceAttackUpdate()
    {
        // 강제공격 카운트.
        if (m_IsForceAttack)
        {
            // Dividing by timeScale undoes game-speed scaling: at timeScale 0.5 a deltaTime of
            // 0.02 adds 0.04 real seconds.
            m_ForceAttackWaitTime += Time.deltaTime / Time.timeScale;
            if (m_ForceAttackWaitTime > GameConstants.ForceAttackWaitTime)
            {
                // 강제공격 쿨타임에 있지 않으면.
                if (m_ForceAttackCastable)
                {
                    // Clearing LastTarget makes UpdateTargetMarker hide the target marker, since
                    // this order aims at a point.
                    m_ObjectManager.LastTarget = null;

                    // 너무 멀리 가면 goal 위치 제한
                    if (m_ForceAttackPosition.y > GlobalVariables.StageMargin.y)
                        m_ForceAttackPosition.y = GlobalVariables.StageMargin.y;

                    // 강제공격.
                    LogicComponent_ReservableUnit player = ((LogicComponent_ReservableUnit)m_ObjectManager.CurrentPC);
                    // The order goes out only when the player's first skill takes a location
                    // target; the hold still disarms and uses up the release either way.
                    if ((player != null) && player.Skills[0].TargettingPattern.ListenLocation)
                    {
                        LogicalVector2 position = LogicalVector2.CreatePosition(m_ForceAttackPosition);
                        m_TriggerManager.IssueOrder(OrderType.Skill, 0, new Target(position));
                        ClickedAnimation_ForceAttack(position.ToScreenPosition());
                    }
                }
                // Clearing m_IsBG stops the coming release from also issuing a move or attack,
                // even if no order went out here.
                m_IsBG = false;
                m_IsForceAttack = false;
            }
        }
    }
    void ProcessInput()
    {
        // ProcessInput
        foreach (InputData data in m_Inputs)
        {
            // The delegate is looked up for each item, so a handler that changes m_State reroutes
            // the rest of the queue.
            InputStateDelegate func = m_StateDelegates[m_State];
            func(data);
        }
        m_Inputs.Clear();
    }

    // 공용 State..
    void InputStateDelegate_Free(InputData data)
    {
        // On a press, Player arms both drag selection and a force attack, Background arms only the
        // force attack, and Unknown or LoadingScreen clear m_IsBG; Enemy presses change nothing
        // here.
        if (data.IsDown)
        {
            switch (data.ListenerType)
            {
                case InputListenerType.Player:
                    m_DragTouchIndex = data.TouchIndex;
                    m_IsSelectPC = true;
                    m_EndMarker.transform.localPosition = m_BeginMarker.transform.localPosition;
                    m_ForceAttackPosition = data.ClippedPosition;
                    m_IsForceAttack = true;
					m_ForceAttackWaitTime = 0;
                    break;

                case InputListenerType.Unknown:
                    m_IsBG = false;
                    break;

                case InputListenerType.LoadingScreen:
                    m_IsBG = false;
                    break;

                    // 맵(배경)을 클릭했을 경우. 강제공격 준비.
                case InputListenerType.Background:
                    m_ForceAttackPosition = data.ClippedPosition;
                    m_IsForceAttack = true;
                    m_ForceAttackWaitTime = 0;
                    break;
            }
        }
        else if (data.IsUp)
        {
            // A release acts only if nothing cleared m_IsBG since the press: Background moves to
            // the release point, and Enemy casts skill 0 on the unit that was hit.
            if (!m_IsDragging && m_IsBG)
            {
                switch (data.ListenerType)
                {
                    case InputListenerType.Background:
                        if (m_MoveCastable)
                        {
                            // 너무 멀리 가면 goal 위치 제한
                            if (data.ClippedPosition.y > GlobalVariables.StageMargin.y)
                                data.ClippedPosition.y = GlobalVariables.StageMargin.y;

                            // With StageMargin.y at 300, a tap at y 350 moves to y 300.
                            LogicalVector2 logicPosition = LogicalVector2.CreatePosition(data.ClippedPosition);
                            m_TriggerManager.IssueOrder(OrderType.Move, new Target(logicPosition));
                            ClickedAnimation_Move(logicPosition.ToScreenPosition());
                        }
                        break;

                    case InputListenerType.Enemy:
                        // 타겟을 잡았으면
                        if (m_TargetAttackCastable)
                        {
                            m_TriggerManager.IssueOrder(OrderType.Skill, 0, new Target(data.Logic));
                            ClickedAnimationHalf(data.ClippedPosition);
                        }
                        break;
                }
            }
            // Every release, acted on or not, resets these flags and disarms the force attack.
            m_IsDragging = false;
            m_IsSelectPC = false;
            m_IsBG = true;
            m_IsForceAttack = false;
        }
    }

    void CrystalAttack(LogicalVector2 pos)
    {
        // Damage comes from CalcSkillDamage with factor 0.5; the explosion effect and camera quake
        // play once, then every enemy within range 100 of pos is hit.
        float damage = m_TriggerManager.CalcSkillDamage(m_ObjectManager.CurrentPC, 0.5f);
        m_TriggerManager.AddGlobalEffect(GlobalEffectSide.Front, pos, "EFFECT_EXPLOSION");
        List<LogicComponent> targets = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, pos, 100);
        TriggerManager.CameraManagerInstance.StartQuake(30f, 0.1f);
        foreach (LogicComponent target in targets)
        {
            target.Hit(m_ObjectManager.CurrentPC, ImpactType.Explosion, damage, false);
        }
    }

    void InputStateDelegate_Drag(InputData data)
    {
        // If force move is turned off mid-drag, the next queued input returns to Free.
        if (!m_ForceMoveCastable)
        {
            m_State = InputState.Free;
            m_IsDragging = false;
            m_IsSelectPC = false;
            return;
        }

        // Presses are ignored here; every release ends the drag and returns to Free.
        if (data.IsUp)
        {
            // Only the touch that started the drag can issue the move, and only when the
            // player-to-release distance reaches MinimumDragRange, so short drags issue nothing.
            if (data.TouchIndex == m_DragTouchIndex)
            {
                float dist = LogicalVector2.CalcDistance(m_DragBeginPosition, LogicalVector2.CreatePosition(data.ClippedPosition));
                if (dist >= GameConstants.MinimumDragRange)
                {
                    LogicalVector2 logicPosition = LogicalVector2.CreatePosition(data.ClippedPosition);
                    m_TriggerManager.IssueOrder(OrderType.Move, new Target(logicPosition));
                }
            }
            m_State = InputState.Free;
            m_IsDragging = false;
            m_IsSelectPC = false;
        }
    }

    public void UpdateTargetMarker()
    {
        LogicComponent lastTarget = m_ObjectManager.LastTarget;
        // The marker is hidden while LastTarget is missing or untargetable.
        if ((lastTarget == null) || !lastTarget.IsTargetable)
        {
            m_TargetMarker.SetActiveRecursively(false);
        }
        else
        {
            // The effect restarts only when the hidden marker is first shown, not on every frame
            // it stays visible.
            if (m_TargetMarker.active == false)
            {
                m_TargetMarker.SetActiveRecursively(true);
                m_TargetEffect.StartEffect(0);
            }
            Data_Unit data = (Data_Unit)lastTarget.Data;
            Vector3 pos = lastTarget.gameObject.transform.localPosition;
            pos.z -= 10;

            // Lifts the marker to the top of the target's input box in pixels: height 2, center 1
            // and WU2Pixel 10 add 10 + 10 = 20.
            pos.y += data.InputSize.y * GameConstants.WU2Pixel * 0.5f + data.InputCenter.y * GameConstants.WU2Pixel;

            m_TargetMarker.transform.localPosition = pos;
        }
    }

    #region ClickAnimation
    // ForceAttack
    public void ClickedAnimation_ForceAttack(Vector3 pos)
    {
        m_ForceAttackMarker.active = true;
        pos.z = 25000f;
        m_ForceAttackMarker.transform.localPosition = pos;
        m_AttackMarker.transform.localScale = Vector3.one;
        // Stopping the named coroutine first makes a repeated click replay the animation from its
        // start rather than run two at once.
        StopCoroutine("Co_ClickedAnimation_ForceAttack");
        StartCoroutine("Co_ClickedAnimation_ForceAttack");
    }

    public void ClickedAnimation_Move(Vector3 pos)
    {
        m_MoveMarker.active = true;
        pos.z = 25000f;
        m_MoveMarker.transform.localPosition = pos;
        m_MoveMarker.transform.localScale = originalScale;
        StopCoroutine("Co_ClickAnimation_Move");
        StartCoroutine("Co_ClickAnimation_Move");
    }

    public void ClickedAnimationHalf(Vector3 pos)
    {
        m_AttackMarker.active = true;
        pos.z = 25000f;
        m_AttackMarker.transform.localPosition = pos;
        // The coroutine reads these fields when it starts, so they must be set before
        // StartCoroutine.
        _scale = 2.0f;
        _animationTime = 0.4f;
        // StopAnimationHalf also puts the attack marker back to scale 1 before the restart.
        StopAnimationHalf();
        StartCoroutine("Co_ClickedAnimationHalf" );
    }

    public void StopAnimationHalf()
    {
        StopCoroutine("Co_ClickedAnimationHalf" );
        m_AttackMarker.transform.localScale = Vector3.one;
    }

    float _scale, _animationTime;
    LCEffectorC m_TargetEffect;

    /// <summary>
    /// Eases the attack marker from _scale down to 1 with a sine curve while it follows LastTarget;
    /// halfway through, sin(π/4) ≈ 0.707 turns scale 2 into about 1.29. With no LastTarget at the
    /// start, the loop is skipped and the marker hides at once.
    /// </summary>
    IEnumerator Co_ClickedAnimationHalf()
    {
        Vector3 startScale = Vector3.one * _scale;
        Transform lastTarget = null;
        if (m_ObjectManager.LastTarget != null)
        {
            lastTarget = m_ObjectManager.LastTarget.transform;
        }

        m_AttackMarker.transform.localScale = startScale;
        
        float startTime = Time.time;
        float animationTime= _animationTime;
        while (Time.time - startTime < animationTime && lastTarget != null)
        {
            m_AttackMarker.transform.localScale = Vector3.Lerp(startScale, Vector3.one, Mathf.Sin(Mathf.PI * 0.5f * (Time.time - startTime) / animationTime));
            Vector3 movePos = lastTarget.localPosition;
            movePos.z = 25000f;
            m_AttackMarker.transform.localPosition = movePos;
            // Each step waits one frame.
            yield return 0;
        }

        m_AttackMarker.transform.localScale = Vector3.one;
        m_AttackMarker.active = false;
        yield return 0;
    }

    /// <summary>
    /// Same sine easing from 1.7 to 1 over 0.3 s (about 1.2 at 0.15 s), then the marker takes
    /// originalScale and is hidden.
    /// </summary>
    IEnumerator Co_ClickedAnimation_ForceAttack()
    {
        float animationTime = 0.3f;

        Vector3 startScale = Vector3.one * 1.7f;
        Transform lastTarget = null;

        m_ForceAttackMarker.transform.localScale = startScale;
        float startTime = Time.time;
        while (Time.time - startTime < animationTime)
        {
            m_ForceAttackMarker.transform.localScale = Vector3.Lerp(startScale, Vector3.one, Mathf.Sin(Mathf.PI * 0.5f * (Time.time - startTime) / animationTime));
            yield return 0;
        }

        m_ForceAttackMarker.transform.localScale = originalScale;
        m_ForceAttackMarker.active = false;
        yield return 0;
    }

    /// <summary>
    /// Eases from twice originalScale back to originalScale over 0.4 s, then hides the move marker.
    /// </summary>
    IEnumerator Co_ClickAnimation_Move()
    {
        float animationTime = 0.4f;

        Vector3 startScale = originalScale * 2.0f;
        Transform lastTarget = null;

        m_MoveMarker.transform.localScale = startScale;
        float startTime = Time.time;
        while (Time.time - startTime < animationTime)
        {
            m_MoveMarker.transform.localScale = Vector3.Lerp(startScale, originalScale, Mathf.Sin(Mathf.PI * 0.5f * (Time.time - startTime) / animationTime));
            yield return 0;
        }

        m_MoveMarker.transform.localScale = originalScale;
        m_MoveMarker.active = false;
        yield return 0;
    }
    #endregion
    /// <summary>
    /// Set in Awake, and only when the marker prefab is found.
    /// </summary>
    Vector3 originalScale;
}
