/*
 * Fits a fixed 960 by 640 design area to the real screen when Awake runs, and exposes the result
 * through static getters. If the screen is wider than 3:2, the orthographic size stays 320 and the
 * extra width becomes a horizontal margin. Otherwise the orthographic size grows and the extra
 * height becomes a vertical margin. ScreenSizeRatio converts screen pixels to design units, and
 * CharViewController.viewMove uses it to scale drags.
 */
using UnityEngine;

public class CameraSetManager : MonoBehaviour
{
    private static float m_CameraOrthoSize = 320;
    private static float m_CameraWidth = 960;
    private static float m_CameraHeight = 640;

    private static float m_ScreenSizeRatio = 1;
    private static float m_ScreenSizeMarginX = 0;
    private static float m_ScreenSizeMarginY = 0;

    public static float CameraOrthoSize
    {
        get
        {
            return m_CameraOrthoSize;
        }
    }
    public static float CameraWidth
    {
        get
        {
            return m_CameraWidth;
        }
    }
    public static float CameraHeight
    {
        get
        {
            return m_CameraHeight;
        }
    }
    public static float ScreenSizeRatio
    {
        get
        {
            return m_ScreenSizeRatio;
        }
    }
    public static float ScreenSizeMarginX
    {
        get
        {
            return m_ScreenSizeMarginX;
        }
    }
    public static float ScreenSizeMarginY
    {
        get
        {
            return m_ScreenSizeMarginY;
        }
    }

    void Awake()
    {
        Input.multiTouchEnabled = false;

        m_CameraWidth = 960;
        m_CameraHeight = 640;

        // Compares aspect ratios. For example, 1920x1080 gives 1.78 > 1.5, so margin X = (1920 -
        // 1080*1.5)/2 = 150 and the ratio is 640/1080 ≈ 0.59.
        if ((float)Screen.width / (float)Screen.height > m_CameraWidth / m_CameraHeight)
        {
            m_CameraOrthoSize = 320;
            m_ScreenSizeMarginX = (Screen.width - Screen.height * (m_CameraWidth / m_CameraHeight)) * 0.5f;
            m_ScreenSizeMarginY = 0;

            m_ScreenSizeRatio = m_CameraHeight / Screen.height;
        }
        else
        {
            // Narrower screens keep the full 960 width. For example, 1024x768 gives ortho size
            // 768/(1024/960)*0.5 = 360, margin Y ≈ 42.7 and ratio 640/682.7 ≈ 0.94.
            m_CameraOrthoSize = Screen.height / (Screen.width / m_CameraWidth) * 0.5f;
            m_ScreenSizeMarginX = 0;
            m_ScreenSizeMarginY = (Screen.height - Screen.width * (m_CameraHeight / m_CameraWidth)) * 0.5f;

            m_ScreenSizeRatio = 640 / (Screen.height - m_ScreenSizeMarginY * 2);
        }

        Camera.mainCamera.orthographicSize = m_CameraOrthoSize;
        Camera.mainCamera.backgroundColor = Color.black;
    }
}
