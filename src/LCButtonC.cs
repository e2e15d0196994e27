/*
 * Turns a mesh-rendered image into a button driven by Unity's OnMouse callbacks on its collider. A
 * press swaps in the pressed texture and sets m_BtnDown. A mouse-button release anywhere is caught
 * in LateUpdate, which restores the saved texture and clears the flag. Each mouse callback scans
 * m_MethodDeliver and calls every entry whose event type matches and whose listener is set. With
 * m_BtnScaled on, Update eases the scale toward 1.3 times the rest scale while the button is
 * pressed and back again after release.
 */
using UnityEngine;

public class LCButtonC : LCImageE
{
    [HideInInspector]
    public BoxCollider m_BoxCollider;
    /// <summary>
    /// Texture put back after a press: captured on the first press or set by ChangeImage.
    /// </summary>
    [HideInInspector]
    public Texture m_ReturnChangeImage;
    [HideInInspector]
    public bool m_BtnDown;
    /// <summary>
    /// When null, a press changes no texture; only m_BtnDown and the events are handled.
    /// </summary>
    public Texture m_DownChangeImage;
    public Vector4 m_Bound;
    public bool m_BtnScaled = false;
    /// <summary>
    /// Several entries may share an event type, and all matching entries fire in array order.
    /// </summary>
    public MethodDeliver[] m_MethodDeliver = new MethodDeliver[1];

    /// <summary>
    /// Rest scale, captured in Awake only when m_BtnScaled is already true then; otherwise it stays
    /// Vector3.one.
    /// </summary>
    private Vector3 m_InitScale = Vector3.one;

    void Awake()
    {
        if (m_BtnScaled)
        {
            m_InitScale = m_Transform.localScale;
        }
    }

    void OnEnable()
    {
        if (m_BtnScaled)
        {
            // Resets the scale, so a button that was disabled while grown reappears at its rest
            // size.
            m_Transform.localScale = m_InitScale;
        }
    }

    void Update()
    {
        if (m_BtnScaled)
        {
            float step;
            // When timeScale is 0, deltaTime is 0 and the scale would freeze, so the unscaled
            // fixedDeltaTime setting drives the step instead.
            if (Time.timeScale > 0f)
            {
                step = Time.deltaTime * 6f;
            }
            else
            {
                step = Time.fixedDeltaTime * 8f;
            }

            // Example: rest scale (1,1,1) to (1.3,1.3,1.3) is a distance of about 0.52; at 60 fps
            // the step is 0.1, so growing takes about 6 frames.
            if (m_BtnDown)
            {
                m_Transform.localScale = Vector3.MoveTowards(m_Transform.localScale, m_InitScale * 1.3f, step);
            }
            else
            {
                m_Transform.localScale = Vector3.MoveTowards(m_Transform.localScale, m_InitScale, step);
            }
        }
    }

    void LateUpdate()
    {
        // Every button sees this global release, but only the one with m_BtnDown set restores its
        // texture.
        if (Input.GetMouseButtonUp(0))
        {
            if (m_DownChangeImage != null && m_BtnDown)
            {
                m_MeshRenderer.material.mainTexture = m_ReturnChangeImage;
            }
            m_BtnDown = false;
        }
    }

    public void ChangeImage(Texture texture)
    {
        m_ReturnChangeImage = texture;
        m_MeshRenderer.material.mainTexture = texture;
    }

    public void OnMouseDown()
    {
        if (m_DownChangeImage != null)
        {
            // Saved only when empty, so a texture set through ChangeImage is not overwritten by a
            // later press.
            if (m_ReturnChangeImage == null)
            {
                m_ReturnChangeImage = m_MeshRenderer.material.mainTexture;
            }
            m_MeshRenderer.material.mainTexture = m_DownChangeImage;
        }
        m_BtnDown = true;
        for (int i = 0; i < m_MethodDeliver.Length; i++)
        {
            if ((m_MethodDeliver[i].m_TouchEventType == TouchEventType.TouchBegan_MouseDown) && (m_MethodDeliver[i].m_EventListener != null))
            {
                m_MethodDeliver[i].m_EventListener.OnEvent(m_MethodDeliver[i].m_EventID, TouchEventType.TouchBegan_MouseDown);
            }
        }
    }

    public void OnMouseUp()
    {
        for (int i = 0; i < m_MethodDeliver.Length; i++)
        {
            if ((m_MethodDeliver[i].m_TouchEventType == TouchEventType.TouchEnd_MouseUp) && (m_MethodDeliver[i].m_EventListener != null))
            {
                m_MethodDeliver[i].m_EventListener.OnEvent(m_MethodDeliver[i].m_EventID, TouchEventType.TouchEnd_MouseUp);
            }
            else if ((m_MethodDeliver[i].m_TouchEventType == TouchEventType.Down_And_Up) && (m_MethodDeliver[i].m_EventListener != null) && m_BtnDown)
            {
                m_MethodDeliver[i].m_EventListener.OnEvent(m_MethodDeliver[i].m_EventID, TouchEventType.Down_And_Up);
            }
        }
    }

    public void OnMouseEnter()
    {
        for (int i = 0; i < m_MethodDeliver.Length; i++)
        {
            if ((m_MethodDeliver[i].m_TouchEventType == TouchEventType.MouseEnter) && (m_MethodDeliver[i].m_EventListener != null))
            {
                m_MethodDeliver[i].m_EventListener.OnEvent(m_MethodDeliver[i].m_EventID, TouchEventType.MouseEnter);
            }
        }
    }

    public void OnMouseExit()
    {
        for (int i = 0; i < m_MethodDeliver.Length; i++)
        {
            if ((m_MethodDeliver[i].m_TouchEventType == TouchEventType.MouseExit) && (m_MethodDeliver[i].m_EventListener != null))
            {
                m_MethodDeliver[i].m_EventListener.OnEvent(m_MethodDeliver[i].m_EventID, TouchEventType.MouseExit);
            }
        }
    }

    public void OnMouseOver()
    {
        for (int i = 0; i < m_MethodDeliver.Length; i++)
        {
            if ((m_MethodDeliver[i].m_TouchEventType == TouchEventType.MouseOver) && (m_MethodDeliver[i].m_EventListener != null))
            {
                m_MethodDeliver[i].m_EventListener.OnEvent(m_MethodDeliver[i].m_EventID, TouchEventType.MouseOver);
            }
        }
    }

    public void OnMouseDrag()
    {
        for (int i = 0; i < m_MethodDeliver.Length; i++)
        {
            if ((m_MethodDeliver[i].m_TouchEventType == TouchEventType.TouchMove_MouseDrag) && (m_MethodDeliver[i].m_EventListener != null))
            {
                m_MethodDeliver[i].m_EventListener.OnEvent(m_MethodDeliver[i].m_EventID, TouchEventType.TouchMove_MouseDrag);
            }
        }
    }

    /// <summary>
    /// Requires m_BoxCollider to be assigned. The OnMouse callbacks need an enabled collider, so
    /// turning it off stops every event here.
    /// </summary>
    public void EnabledEventSend(bool _enabled)
    {
        m_BoxCollider.enabled = _enabled;
    }
}
