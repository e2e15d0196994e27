using UnityEngine;

/// <summary>
/// Renders an indicator on the side of the screen that indicates where the enemy currently is.
/// </summary>
public class GUI_EnemyMarker : MonoBehaviour
{
    private readonly float screenHalfWidth = VisualConstants.ScreenSize.x * 0.5f;

    private Transform m_Transform;
    private LogicComponent m_Logic;
    private Transform m_LogicTransform;
    private Renderer m_Renderer;
    private GameTimer m_VisibleTimer;
    private GameUIPlane m_Plane;
    private float m_CenterHeight;

    private void Awake()
    {
        m_Transform = gameObject.transform;
        m_Renderer = gameObject.GetComponent<MeshRenderer>();
        m_Plane = gameObject.GetComponent<GameUIPlane>();
    }

    public void OnCameraUpdate()
    {
        // No target: the marker keeps its last position and visibility.
        if (m_Logic == null)
        {
            return;
        }

        Vector3 newPosition = Vector3.zero;
        // Vertical position follows the enemy, raised to its hit height set in SetTarget.
        newPosition.y = m_LogicTransform.localPosition.y + m_CenterHeight;

        // Enemy x in screen space, with 0 at the screen centre. Beyond ±screenHalfWidth it is off
        // screen.
        float logicScreenPosition = m_LogicTransform.localPosition.x + CameraManager.CurrentPosition;

        // How tall will the image be when it's on the sides of the screen.
        float maxScale = Mathf.Clamp(1 - (Mathf.Abs(logicScreenPosition) - screenHalfWidth) / screenHalfWidth, 0.4f, 1f);
        // Width of half of the image.
        float screenOffset = 28.5f * maxScale;
        // So that the objects that are further away while 'on side' would appear behind normal objects.
        newPosition.z = (1 - maxScale) * 0.5f;

        if (logicScreenPosition < -screenHalfWidth)
        { // Enemy is on the left of the screen.
            if (!m_Renderer.enabled)
            {
                m_Renderer.enabled = true;
            }

            newPosition.x = -screenHalfWidth + screenOffset;
            // A positive x scale keeps the icon facing left.
            m_Plane.m_Scale = new Vector2(maxScale, maxScale);
            m_Plane.UpdateMesh();
        }
        else if (logicScreenPosition > screenHalfWidth)
        { // Enemy is on the right of the screen.
            if (!m_Renderer.enabled)
            {
                m_Renderer.enabled = true;
            }

            newPosition.x = screenHalfWidth - screenOffset;
            // The negative x scale mirrors the icon to face right.
            m_Plane.m_Scale = new Vector2(-maxScale, maxScale);
            m_Plane.UpdateMesh();
        }
        else
        { // Enemy is on screen, if there's a timer, count down on it.
            // The fade starts only if the marker was showing when the enemy came on screen. An
            // enemy already on screen at SetTarget keeps the marker hidden.
            if (m_VisibleTimer == null && m_Renderer.enabled)
            {
                m_VisibleTimer = new GameTimer(0.75f);
            }

            if (m_VisibleTimer != null)
            {
                if (m_VisibleTimer.Update(Time.deltaTime))
                { // Timer has just run out.
                    m_Renderer.enabled = false;
                    m_VisibleTimer = null;
                }
                else
                { // Show as if it's still on the side of the screen.
                    float p = m_VisibleTimer.Progress;
                    // Full size for the first 80% of the 0.75 s, then shrinks linearly to 0. For
                    // example, at p = 0.9 the scale is 0.5.
                    maxScale = m_VisibleTimer.Progress < 0.8f ? 1 : (1 - p) * 5;

                    if (logicScreenPosition < 0)
                    { // It's on the left of the screen.
                        m_Plane.m_Scale = new Vector2(maxScale, maxScale);
                        // Kept ahead of the enemy by four body radii, toward the edge it came
                        // from.
                        newPosition.x = (logicScreenPosition + m_Logic.BodyRadius * 2 * 2);
                    }
                    else
                    { // It's on the right of the screen.
                        m_Plane.m_Scale = new Vector2(-maxScale, maxScale);
                        newPosition.x = (logicScreenPosition - m_Logic.BodyRadius * 2 * 2);
                    }

                    m_Plane.UpdateMesh();
                }
            }
        }

        m_Transform.localPosition = newPosition;
    }

    public void SetTarget(LogicComponent lc)
    {
        m_Logic = lc;

        if (m_Logic == null)
        {
            m_LogicTransform = null;
        }
        else
        {
            // lc.Data must be a Data_Unit, otherwise unitData is null and the next line throws.
            Data_Unit unitData = lc.Data as Data_Unit;
            if (unitData.IsBoss)
            {
                m_Plane.SetTexture("arrow_enemy_boss");
            }
            else if (unitData.ID == KeyChain.CYCLOID_Basic_Gold)
            {
                m_Plane.SetTexture("ui_m_gold_enemy");
            }
            else
            {
                m_Plane.SetTexture("arrow_enemy");
            }

            m_LogicTransform = lc.transform;

            // Converts hit height from world units to pixels, matching the screen-space positions
            // used here.
            m_CenterHeight = m_Logic.Data.ProjectileHitY * GameConstants.WU2Pixel;
            float logicScreenPosition = m_LogicTransform.localPosition.x + CameraManager.CurrentPosition;
            // Initial visibility: shown only if the enemy starts off screen. No fade timer runs
            // until it enters.
            m_Renderer.enabled = Mathf.Abs(logicScreenPosition) > screenHalfWidth ? true : false;
        }
    }
}
