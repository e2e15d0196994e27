/*
 * Plays short visual cinematics for a dropped object. PlayCinematic stores the type and looks up
 * its duration in VisualConstants, then BeginCinematic sets up each case: a sky drop is handed to
 * an airborne message, Blink creates a timer, and PlayCollect starts the collect animation.
 * UpdateCinematic then drives only Blink, flashing the object's private material between full and
 * quarter alpha.
 */
using UnityEngine;

public class VisualComponent_DropObject : VisualComponent
{
    private CinematicType m_Type;
    private float m_CinematicDuration;
    private GameTimer m_CinematicTimer;

    /// <summary>
    /// Set only if a child renderer exists, and every color change checks it for null.
    /// </summary>
    private Material m_PrivateMaterial;

    public VisualComponent_DropObject() {}

    protected override void Start()
    {
        base.Start();
        Renderer tmpRenderer = m_Mesh.GetComponentInChildren<Renderer>();

        if(tmpRenderer != null)
        {
            // Renderer.material gives this renderer its own material instance, so alpha changes
            // here leave other objects sharing the material untouched.
            m_PrivateMaterial = tmpRenderer.material;
            m_PrivateMaterial.SetColor("_Color", Color.white);
        }
    }

    public override void PlayCinematic(CinematicType type)
    {
        if (type == CinematicType.None)
            return;

        m_Type = type;
        m_CinematicDuration = VisualConstants.CinematicDuration[(int)m_Type];

        BeginCinematic();
    }

    private void BeginCinematic()
    {
        switch (m_Type)
        {
            case CinematicType.DropFromCorpse:
                break;


            case CinematicType.DropFromSky:
                m_CinematicTimer = null;

                // Passes the screen height, the cinematic duration and a start progress of 0.5,
                // without randomness. UpdateCinematic does nothing further for this type.
                Process_MessageAirborne(new MessageAirborne(
                    height: VisualConstants.ScreenSize.y,
                    duration: m_CinematicDuration,
                    startProgress: 0.5f,
                    allowRandom: false
                ));
                break;


            case CinematicType.Blink:
                m_CinematicTimer = new GameTimer(m_CinematicDuration);
                break;

            case CinematicType.PlayCollect:
                SetAnimation(AnimationID.Collect, true);
                m_CinematicTimer = new GameTimer(0.5f);
                break;

            default:
                break;
        }
    }

    protected override void UpdateCinematic()
    {

        switch (m_Type)
        {
            case CinematicType.DropFromSky: /* No further update. */
                break;
            case CinematicType.Blink:
                if(m_CinematicTimer.Enabled)
                {
                    m_CinematicTimer.Update(Time.deltaTime);
                    bool color = true;

                    // Over the first 60% of progress the flash toggles every 0.025, and after that
                    // every 0.0125, so the flicker doubles in speed near the end. For example,
                    // progress 0.03 gives slot 1, which is odd, so alpha is 0.25.
                    if(m_CinematicTimer.Progress < 0.6f)
                    {
                        color = ((int)(m_CinematicTimer.Progress / 0.025f) % 2 == 0);
                    }
                    else if(m_CinematicTimer.Progress < 1.0f)
                    {
                        color = ((int)((m_CinematicTimer.Progress-0.6f) / 0.0125f) % 2 == 0);
                    }
                    else
                    {
                        // At full progress the object stays at quarter alpha.
                        color = false;
                    }
                    if(m_PrivateMaterial != null)
                        m_PrivateMaterial.SetColor("_Color", (color)?new Color(1,1,1, 1.0f) : new Color(1, 1, 1, 0.25f));
                }
                break;
            case CinematicType.PlayCollect:
                break;

            default:
                break;
        }
    }
}
