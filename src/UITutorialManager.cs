/*
 * Runs an on-screen tutorial overlay. Init shows it, switches off the owner's m_InputEnable, hides
 * the text box and applies language settings. Each step method then either highlights a point,
 * using particles, a resized hole in the range mesh and four cover quads, or plays a hand
 * animation. ConnectTutorialBtn gives the full-screen tutorial button the target button's handlers
 * plus its own TutorialBtn event. Tapping that button calls EndTutorial, which hands control back
 * to the owner, clears m_Waiting and deactivates the overlay. While m_Waiting is true, OnEffectEnd
 * replays the hand effects.
 */
using System.Collections;
using UnityEngine;

public class UITutorialManager : LCEventListenerC
{
    /// <summary>
    /// Set to true by Init and ConnectTutorialBtn and to false by EndTutorial; OnEffectEnd replays
    /// the hand only while it is true.
    /// </summary>
    public bool m_Waiting;
    public LCEventListenerC m_Owner;
    public LCButtonC m_BtnTutorial; // 튜토리 전역 용 버튼
    public LCEffectorC m_EffectParticleParent;
    public LCEffectorC m_EffectHand;
    public MeshFilter m_RangeMeshFilter;
    private Vector3 m_TutorialPoint;
    public Transform m_Particle;
    public ParticleSystem m_ParticleSystem;
    public Transform m_TextBox;
    public LCTextLineC m_TxtTutorial;
    public LCTextC m_TxtTutorialTitle;
    /// <summary>
    /// TutorialPoint and TutorialTabHoldAction place index 0 on the +x side, 1 on -x, 2 on +y and 3
    /// on -y of the highlighted point.
    /// </summary>
    public Transform[] m_Cover = new Transform[4];
    public LCProgressBarC m_ProgressBar;
    public MeshRenderer m_RenderProgressBG;

    /// <summary>
    /// Used as the event ID stored in MethodDeliver; OnEvent casts eventID back to this enum.
    /// </summary>
    private enum BUTTON_ID
    {
        TutorialBtn = 0       
    };

    /// <summary>
    /// Values are indexes into m_EffectHand.EffectTypes and are passed to StartEffect.
    /// </summary>
    private enum TutorialHandEffectType
    {
        WorldTap = 0,
        ButtonTap = 1,
        WorldDrag = 2,
        ButtonDrag = 3,
        Count,
    }


	public void SetLanguage()
    {
        // Stays MAX when the language matches no case, and both text fields then receive MAX.
        FONTLANGUAGE fanguage = FONTLANGUAGE.MAX;

        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                m_TxtTutorial.m_LineSpace = 1.0f;
                m_TxtTutorial.m_LineWidth = 45;
                fanguage = FONTLANGUAGE.ENGLISH;
                break;
            case LanguageType.Ko_KR:
                m_TxtTutorial.m_LineSpace = 1.5f;
                m_TxtTutorial.m_LineWidth = 30;
                fanguage = FONTLANGUAGE.KOREAN;
                break;
            case LanguageType.Ja_JP:
                m_TxtTutorial.m_LineSpace = 0.9f;
                m_TxtTutorial.m_LineWidth = 23;
                fanguage = FONTLANGUAGE.JAPANESE;
                break;
        }


        m_TxtTutorialTitle.m_FontLanguage = fanguage;
        m_TxtTutorial.m_FontLanguage = fanguage;
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        // Only a complete press and release is handled; other touch types are ignored.
        if (TouchEventType.Down_And_Up == eventType)
        {
            BUTTON_ID btnId = (BUTTON_ID)eventID;

            switch (btnId)
            {
                case BUTTON_ID.TutorialBtn:
                    EndTutorial();
                    break;
            }
        }
    }

    public void EndTutorial()
    {
        m_Owner.InitListener();
        m_Waiting = false;
        gameObject.SetActiveRecursively(false);
    }

    public override void OnEffectEnd(int eventID)
    {
        if (m_Waiting)
        {
            // The hand is moved back to the ButtonTap start value so each replay begins from the
            // same spot.
            m_EffectHand.m_Transfom.position = m_EffectHand.EffectTypes[(int)TutorialHandEffectType.ButtonTap].m_StartValue;
            m_EffectHand.StartEffect((int)TutorialHandEffectType.WorldTap);
            m_EffectHand.StartEffect((int)TutorialHandEffectType.ButtonTap);
        }
    }

    public void Init(LCEventListenerC owner)
    {
        m_Owner = owner;
        gameObject.SetActiveRecursively(true);
        // Input is switched off after the overlay is activated, so the owner stops taking touches
        // while the tutorial runs.
        m_Owner.m_InputEnable = false;
        
        HideTextBox();
		SetLanguage();
        
        m_Waiting = true;
        // Stopping first makes StartEffectAll restart the highlight effects from the beginning.
        m_EffectParticleParent.StopEffect();
        m_EffectParticleParent.StartEffectAll();
    }


    // 버튼을 눌러달라...외에는 다 막힘
    public void ConnectTutorialBtn(LCButtonC btn)
    {
        HideTextBox();

        m_ParticleSystem.Clear();
        m_ParticleSystem.Play();

        m_EffectParticleParent.StopEffect();
        m_EffectParticleParent.StartEffectAll();
        m_EffectHand.gameObject.SetActiveRecursively(false);
        // The tutorial button must take taps here, because it forwards them to the target's
        // handlers; the point steps disable it instead.
        m_BtnTutorial.m_BoxCollider.enabled = true;

        // The array is one longer than the target's, so it holds all of the target's handlers plus
        // the end event. For example, a target with 2 handlers gives an array of 3, and index 2 is
        // TutorialBtn.
        m_BtnTutorial.m_MethodDeliver = new MethodDeliver[btn.m_MethodDeliver.Length + 1];
        m_Waiting = true;

        int i = 0;
        for (i = 0; i < btn.m_MethodDeliver.Length; i++)
        {
            m_BtnTutorial.m_MethodDeliver[i] = btn.m_MethodDeliver[i];
        }

        // After the copy loop, i equals the target's handler count, which is the extra last slot.
        m_BtnTutorial.m_MethodDeliver[i] = new MethodDeliver();
        m_BtnTutorial.m_MethodDeliver[i].m_EventID = (int)BUTTON_ID.TutorialBtn;
        m_BtnTutorial.m_MethodDeliver[i].m_EventListener = this;
        m_BtnTutorial.m_MethodDeliver[i].m_TouchEventType = TouchEventType.Down_And_Up;


        m_TutorialPoint = btn.m_Transform.position;
        m_TutorialPoint.z = -60;
        m_BtnTutorial.m_Transform.position = m_TutorialPoint;

        // Button highlights always use a fixed size of 50, unlike the point steps, which take a
        // size argument.
        SetRangeView(new Rect(m_TutorialPoint.x, m_TutorialPoint.y, 50, 50));
        m_EffectParticleParent.m_Transfom.position = m_TutorialPoint;

        m_Cover[0].position = new Vector3(0, 0, 0);
    }


    // 특정 포인트 지점에서만 유효. 다른건 다 막힘
    public void TutorialPoint(Vector3 pointPos, float pointSize)
    {
        HideTextBox();

        m_EffectHand.gameObject.SetActiveRecursively(false);
        m_ParticleSystem.Clear();
        m_ParticleSystem.Play();

        m_EffectParticleParent.StopEffect();
        m_EffectParticleParent.StartEffectAll();

        m_TutorialPoint = pointPos;
        m_TutorialPoint.z = -50;
        m_BtnTutorial.m_Transform.position = m_TutorialPoint;

        SetRangeView(new Rect(m_TutorialPoint.x, m_TutorialPoint.y, pointSize, pointSize));
        m_EffectParticleParent.m_Transfom.position = m_TutorialPoint;

        // Covers sit 500 plus pointSize from the point. For example, a point at (100, 200) with
        // size 40 puts covers at x = 640 and -440 and at y = 740 and -340; the z values 0 to 3
        // give each cover its own depth.
        float temp = 500 + pointSize;

        m_Cover[0].position = new Vector3(m_TutorialPoint.x + temp, 0, 0);
        m_Cover[1].position = new Vector3(m_TutorialPoint.x - temp, 0, 1);
        m_Cover[2].position = new Vector3(0, m_TutorialPoint.y + temp, 2);
        m_Cover[3].position = new Vector3(0, m_TutorialPoint.y - temp, 3);

        // The collider is off, so the overlay button does not catch the tap at the highlighted
        // point.
        m_BtnTutorial.m_BoxCollider.enabled = false;
    }


    // 드래그 모션 가르치기
    // 전체를 막음
    public void TutorialDragAction(Vector3 startPos, Vector3 endPos)
    {
        HideTextBox();

        // The drag step hides the range hole, the button and the particles, leaving only the hand
        // visible.
        m_RangeMeshFilter.gameObject.SetActiveRecursively(false);
        m_BtnTutorial.gameObject.active = false;
        m_EffectParticleParent.gameObject.SetActiveRecursively(false);
        m_ParticleSystem.Clear();

        // The hand is offset by (+50, -50) from the target so it sits beside the point. The tap
        // and hold steps use the same offset.
        startPos.x += 50;
        startPos.y -= 50;
        // Both ends of the drag get z = 100 before they are stored as the path of EffectTypes[1].
        endPos.z = startPos.z = 100;
        endPos.x += 50;
        endPos.y -= 50;

        m_EffectHand.m_Transfom.position = startPos;

        m_EffectHand.EffectTypes[1].m_StartValue = startPos;
        m_EffectHand.EffectTypes[1].m_EndValue = endPos;
        m_EffectHand.StartEffect((int)TutorialHandEffectType.WorldTap);
        m_EffectHand.StartEffect((int)TutorialHandEffectType.ButtonTap);
    }

    // 왕관 몬스터 터치 모션 가르치기
    public void TutorialTabAction(Vector3 startPos)
    {
        HideTextBox();

        m_RangeMeshFilter.gameObject.SetActiveRecursively(false);
        m_BtnTutorial.gameObject.active = false;
        m_EffectParticleParent.gameObject.SetActiveRecursively(false);
        m_ParticleSystem.Clear();

        startPos.x += 50;
        startPos.y -= 50;

        m_EffectHand.m_Transfom.position = startPos;

        // The tap step plays only the WorldDrag-indexed effect, and nothing is written to
        // EffectTypes.
        m_EffectHand.StartEffect((int)TutorialHandEffectType.WorldDrag);
    }

    public void TutorialTabHoldAction(Vector3 pointPos, float pointSize)
    {
        HideTextBox();

        m_ParticleSystem.Clear();
        m_ParticleSystem.Play();

        m_EffectParticleParent.StopEffect();
        m_EffectParticleParent.StartEffectAll();

        m_TutorialPoint = pointPos;
        m_TutorialPoint.z = -50;

        SetRangeView(new Rect(m_TutorialPoint.x, m_TutorialPoint.y, pointSize, pointSize));
        m_EffectParticleParent.m_Transfom.position = m_TutorialPoint;

        float temp = 500 + pointSize;

        m_Cover[0].position = new Vector3(m_TutorialPoint.x + temp, 0, 0);
        m_Cover[1].position = new Vector3(m_TutorialPoint.x - temp, 0, 1);
        m_Cover[2].position = new Vector3(0, m_TutorialPoint.y + temp, 2);
        m_Cover[3].position = new Vector3(0, m_TutorialPoint.y - temp, 3);

        m_BtnTutorial.m_BoxCollider.enabled = false;
        // Both the collider and the button object are turned off, so no tap goes to the overlay
        // button.
        m_BtnTutorial.gameObject.active = false;

        pointPos.x += 50;
        pointPos.y -= 50;

        pointPos.z = -50;

        m_EffectHand.m_Transfom.position = pointPos;

        // The hold animation keeps looping in the coroutine below until the overlay is
        // deactivated.
        StartCoroutine(Co_TutorialTabHoldAction());
    }

    /// <summary>
    /// Each cycle taps, shows a full bar 0.25 s later, calls SetValue(1) after 1 s more, and hides
    /// the bar after another 0.5 s: 1.75 s per cycle. gameObject.active is checked only at the
    /// start of each cycle.
    /// </summary>
    IEnumerator Co_TutorialTabHoldAction()
    {
        while(gameObject.active)
        {
            m_EffectHand.StartEffect(0);
            yield return new WaitForSeconds(0.25f);
            m_RenderProgressBG.enabled = true;
            m_ProgressBar.meshRenderer.enabled = true;
            m_ProgressBar.SetValue(1, 1);
            yield return new WaitForSeconds(1);
            m_ProgressBar.SetValue(1);
            yield return new WaitForSeconds(0.5f);
            m_RenderProgressBG.enabled = false;
            m_ProgressBar.meshRenderer.enabled = false;
        }

        yield return null;
    }

    // 튜토리얼 텍스트를 작성. 위치를 옵셋으로 잡아줘야한다.
    public void TutorialTextBox(Vector2 textBoxPos, string title, string text)
    {
        if(!m_TextBox.gameObject.active)
            m_TextBox.gameObject.SetActiveRecursively(true);

        // The x and y are a local offset from the parent, and z is fixed at -1.
        Vector3 temp = new Vector3(textBoxPos.x, textBoxPos.y, -1);
        m_TextBox.localPosition = temp;

        m_TxtTutorialTitle.Text = title;
        m_TxtTutorial.Text = text;
    }



    public void HideTextBox()
    {
        // Also hides the progress bar pieces that the hold coroutine shows.
        m_TextBox.gameObject.SetActiveRecursively(false);
        m_RenderProgressBG.enabled = false;
        m_ProgressBar.meshRenderer.enabled = false;
    }




    private void SetRangeView(Rect range)
    {
        // Maps (x, y) to (-y, x), a quarter turn. For example, (100, 200) becomes (-200, 100).
        range = new Rect(-range.y, range.x, range.width, range.height);
        
        Mesh mesh = m_RangeMeshFilter.mesh;

        Vector3[] vertices = mesh.vertices;

        // Each corner lies 1.5 times the width and height from the center, so the hole spans three
        // times the size: a size of 50 gives a hole 150 wide.
        float rCorrention = 1.5f;

        vertices[5] = new Vector3(range.x - range.width * rCorrention, range.y + range.height * rCorrention, 0);
        vertices[6] = new Vector3(range.x + range.width * rCorrention, range.y + range.height * rCorrention, 0);
        vertices[9] = new Vector3(range.x - range.width * rCorrention, range.y - range.height * rCorrention, 0);
        vertices[10] = new Vector3(range.x + range.width * rCorrention, range.y - range.height * rCorrention, 0);
        
        // Mesh.vertices returns a copy, so the changed array must be assigned back for the mesh to
        // change.
        mesh.vertices = vertices;
    }

}
