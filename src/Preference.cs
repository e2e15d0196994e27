/*
 * Keeps three on/off settings in memory and mirrors each one to PlayerPrefs as 1 or 0. Init runs
 * once: it reads each stored value, or writes true through the property setter when the key is
 * missing. The BGM and SFX setters flush to disk with Save right away, while the iCloud setter
 * leaves the write to a later Save. Before Init runs, the getters return their true defaults.
 */
using UnityEngine;

public class Preference
{

    private static readonly string Key_BGMPreference = "IsBGMOn";
    private static readonly string Key_SFXPreference = "IsSFXOn";
    private static readonly string Key_ICloudPreference = "IsCloudOn";

    /// <summary>
    /// Guards Init so that repeat calls do not read PlayerPrefs again.
    /// </summary>
    private static bool m_IsInitialized = false;

    private static bool m_IsBGMOn = true;
    private static bool m_IsSFXOn = true;
    private static bool m_IsICloudOn = true;


    public static bool IsICloudOn
    {
        get { return m_IsICloudOn; }
        set
        {
            m_IsICloudOn = value;

            PlayerPrefs.SetInt(Key_ICloudPreference, m_IsICloudOn ? 1 : 0);
        }
    }

    public static bool IsBGMOn
    {
        get { return m_IsBGMOn; }
        set
        {
            m_IsBGMOn = value;
            PlayerPrefs.SetInt(Key_BGMPreference, m_IsBGMOn ? 1 : 0);

            Save();
        }
    }

    public static bool IsSFXOn
    {
        get { return m_IsSFXOn; }
        set
        {
            m_IsSFXOn = value;
            PlayerPrefs.SetInt(Key_SFXPreference, m_IsSFXOn ? 1 : 0);

            Save();
        }
    }

    public static void Init()
    {
        if (m_IsInitialized)
            return;


        //iCloud
        if (PlayerPrefs.HasKey(Key_ICloudPreference) == false)
        {
            IsICloudOn = true;
        }
        else
        {
            // Any stored value other than 1 reads as off.
            m_IsICloudOn = PlayerPrefs.GetInt(Key_ICloudPreference) == 1 ? true : false;
        }

        //BGM
        if (PlayerPrefs.HasKey(Key_BGMPreference) == false)
        {
            // Going through the setter writes the default, and for BGM and SFX it also calls Save,
            // so a first launch flushes preferences to disk.
            IsBGMOn = true;
        }
        else
        {
            m_IsBGMOn = PlayerPrefs.GetInt(Key_BGMPreference) == 1;

        }

        //SFX
        if (PlayerPrefs.HasKey(Key_SFXPreference) == false)
        {
            IsSFXOn = true;
        }
        else
        {
            m_IsSFXOn = PlayerPrefs.GetInt(Key_SFXPreference) == 1;

        }

        m_IsInitialized = true;
    }

    public static void Save()
    {
        //iCloud ON/OFF는 자주 사용되며 버벅임이 예상되므로 게임종료할때만 저장하도록 한다.
        PlayerPrefs.Save();
    }
}
