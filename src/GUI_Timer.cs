/*
 * Shows a stage clock as "MM:SS" in a large label and ":hh" hundredths in a small label. Each
 * frame, Update picks a seconds value based on the timer type: the time left in the current wave,
 * the elapsed stage time, or a countdown from a limit. It then divides that value by the battle
 * time scale and splits it into single digits. A digit's string is rebuilt only when that digit
 * changes. SetTimerType switches the mode, can store the countdown limit, and shows or hides the
 * labels and background together.
 */
using UnityEngine;

public class GUI_Timer : MonoBehaviour
{
    public GUIManager m_GUIManager;
    public LCTextC m_LargeText;
    public LCTextC m_SmallText;
    public GameObject m_TimerBackground;

    /// <summary>
    /// Starts as WaveTime, but visibility is only toggled in SetTimerType, so the labels keep their
    /// scene state until a different type is set.
    /// </summary>
    TimerType m_TimerType = TimerType.WaveTime;

    /// <summary>
    /// Only read by the StageCountDownTime mode; it is set through SetTimerType whenever a
    /// non-negative limit is passed.
    /// </summary>
    float m_CountDownLimitTime;
    GameManager m_GameManager;

    string m_TenMinStr;
    string m_MinStr;
    string m_TenSecStr;
    string m_SecStr;
    string m_TenMilliSecStr;
    string m_MilliSecStr;

    /// <summary>
    /// All start at -1 so every computed digit (always 0 or more) differs on the first shown frame,
    /// which fills every string before it is joined.
    /// </summary>
    int m_TenMin = -1;
    int m_Min = -1;
    int m_TenSec = -1;
    int m_Sec = -1;
    int m_TenMilliSec = -1;
    int m_MilliSec = -1;

    void Update()
    {
        // Looked up each frame until the trigger manager has a game manager; until then, and after
        // the game ends, the display stays as it was.
        if (m_GameManager == null)
        {
            m_GameManager = TriggerManager.GameManagerInstance;
        }

        if (m_GameManager == null || m_GameManager.IsGameEnd)
        {
            return;
        }

        float floatTime = 0;

        switch (m_TimerType)
        {
            //항상 숨김.
            case TimerType.Hide:
                return;

                //스테이지 시간 기준으로 흘러간다.
            case TimerType.WaveTime:
                if (m_GameManager.CurrentWave == null)
                {
                    floatTime = 0;
                }
                else
                {
                    // A flee wave's remaining time is not clamped: once WaveTime passes FleeTime
                    // the value goes negative and the display freezes on its last shown time.
                    if (m_GameManager.CurrentWave.IsFleeWave)
                    {
                        floatTime = m_GameManager.CurrentWave.FleeTime - m_GameManager.WaveTime;
                    }
                    else
                    {
                        if (m_GameManager.CurrentWave.IsTimer)
                        {
                            // A timed wave is clamped at zero, so it stops on 00:00 instead of
                            // freezing; waves with no timer also show zero.
                            if (m_GameManager.CurrentWave.ExpireTime >= m_GameManager.WaveTime)
                            {
                                floatTime = m_GameManager.CurrentWave.ExpireTime - m_GameManager.WaveTime;
                            }
                            else
                            {
                                floatTime = 0;
                            }
                        }
                        else
                        {
                            floatTime = 0;
                        }
                    }
                }
                break;
            //배경색 없는 항상 보이는 경과 시간.
            case TimerType.StageTime:
                // Elapsed seconds come from fixed simulation ticks, e.g. 1200 ticks at a 0.05 step
                // give 60 seconds.
                floatTime = TriggerManager.TickCount * GameConstants.FixedTimeStep;
                break;
            //배경색 있는 항상 보이는 경과 시간.
            case TimerType.StageCountDownTime:
                // Counts down from the stored limit; it goes negative past the limit, which leaves
                // the last shown value on screen.
                floatTime = m_CountDownLimitTime - TriggerManager.TickCount * GameConstants.FixedTimeStep;
                break;
        }

        //버그 방어.
        if (floatTime < 0)
        {
        }
        else
        {
            // Displayed seconds are divided by the battle time scale, so a scale of 2 shows 120
            // raw seconds as 60.
            floatTime /= GlobalVariables.BattleTimeScale;

            int intTime = (int)(floatTime);

            // Worked example: 754.37 s gives intTime 754, tenMin 1 (rest 154), min 2 (rest 34),
            // tenSec 3, sec 4, shown as "12:34". At 6000 s or more tenMin reaches 10 and the first
            // field widens.
            int tenMin = intTime / 600;
            intTime %= 600;

            int min = intTime / 60;
            intTime %= 60;

            int tenSec = intTime / 10;
            intTime %= 10;

            int sec = intTime;

            // Hundredths are truncated from the fraction: .37 gives 37, split into 3 and 7 for
            // ":37". Float rounding can turn an exact value one lower.
            int tempInt = (int)((floatTime - (int)(floatTime)) * 100.0f);

            int tenMilliSec = tempInt / 10;
            tempInt %= 10;

            int mSec = tempInt;

            // Only minute and second digits trigger the large label, so it is reassigned at most
            // about once per second.
            bool largeTextUpdate = false;

            if (tenMin != m_TenMin)
            {
                m_TenMin = tenMin;
                m_TenMinStr = m_TenMin.ToString();
                largeTextUpdate = true;
            }
            
            if (min != m_Min)
            {
                m_Min = min;
                m_MinStr = m_Min.ToString();
                largeTextUpdate = true;
            }

            if (tenSec != m_TenSec)
            {
                m_TenSec = tenSec;
                m_TenSecStr = m_TenSec.ToString();
                largeTextUpdate = true;
            }

            if (sec != m_Sec)
            {
                m_Sec = sec;
                m_SecStr = m_Sec.ToString();
                largeTextUpdate = true;
            }

            if (tenMilliSec != m_TenMilliSec)
            {
                m_TenMilliSec = tenMilliSec;
                m_TenMilliSecStr = m_TenMilliSec.ToString();
            }

            if (mSec != m_MilliSec)
            {
                m_MilliSec = mSec;
                m_MilliSecStr = m_MilliSec.ToString();
            }

            if (largeTextUpdate)
            {
                m_LargeText.Text = m_TenMinStr + m_MinStr + ":" + m_TenSecStr + m_SecStr;
            }

            // Hundredths change almost every frame, so the small label is reassigned
            // unconditionally.
            m_SmallText.Text = ":" + m_TenMilliSecStr + m_MilliSecStr;
        }

    }

    public void SetTimerType(TimerType type, float limitTime = -1)
    {
        // A negative limit (the default) keeps the previously stored limit; a new limit is stored
        // even when the type is unchanged.
        if (limitTime >= 0)
        {
            m_CountDownLimitTime = limitTime;
        }

        // Setting the same type again returns before touching visibility.
        if (m_TimerType == type)
        {
            return;
        }

        m_TimerType = type;

        // The two labels and the background are all hidden for Hide and all shown for every other
        // mode.
        m_LargeText.gameObject.SetActiveRecursively(m_TimerType != TimerType.Hide);
        m_SmallText.gameObject.SetActiveRecursively(m_TimerType != TimerType.Hide);
        m_TimerBackground.gameObject.active = (m_TimerType != TimerType.Hide);
    }
}
