/*
 * Holds the player's saved progress plus two empty event types. UserData is a Serializable class
 * whose constructor creates empty lists and owns skin 1. Its properties give the current mission,
 * the selected skin and the save file path. AddCurrency updates the balance and lifetime total
 * together. Skin lookups read the shared Game.Data catalog, while the currency bonus checks
 * Game.User rather than this instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Security.Cryptography;

//Events
public class CurrencyUpdateEvent
{
}

/// <summary>
/// This is an empty marker type; only its type identifies the event.
/// </summary>
public class BestScoreUpdateEvent
{
}

[Serializable]
public class UserData
{
    /// <summary>
    /// Both timestamps start at -1, before any value has been stored.
    /// </summary>
    public int m_nextGiftTimestamp = -1;
    public int m_nextMissionTimestamp = -1;

    //Tracking
    public List<int> m_animationSkinUnlocked;
    public int m_newSkin;

    public int m_missionCount;
    public int m_minigameFailCount;

    public int m_adWatchCount;
    public int m_shareCount;

    public int m_playTime;
    public int m_currencyCount;
    public int m_deadCount;
    public int m_missionTimerCount;
    public int m_gameCounter;

    public int m_giftCounter;
    public int m_adRewardCounter;

    public int m_currency;
    public int m_bestScore;

    public List<int> m_skins;
    public int m_skinSelected;
    public bool m_randomSelection;

    public bool m_localNotificationReminderAsked;

    public List<Mission> m_missions;

    public List<MissionData> m_missionStack;
    public List<int> m_giftStack;
    public List<int> m_adRewardStack;

    public int m_minigameCount;

    public bool m_musicMute;
    public bool m_sfxMute;

    public UserData()
    {
        m_animationSkinUnlocked = new List<int>();
        // Every new user starts owning skin id 1.
        m_skins = new List<int> { 1 };
        m_missions = new List<Mission>();

        m_missionStack = new List<MissionData>();

        m_adRewardStack = new List<int>();
        m_giftStack = new List<int>();
    }

    /// <summary>
    /// This is the first entry of m_missions, or null when the list is empty.
    /// </summary>
    public Mission MissionCurrent
    {
        get
        {
            Mission mission = null;
            if (m_missions.Count > 0)
            {
                mission = m_missions[0];
            }

            return mission;
        }
    }


    /// <summary>
    /// The path is built on first access and kept in a static field, so all instances share it.
    /// </summary>
    public static string Path
    {
        get
        {
            if (_path == null)
            {
                _path = Application.persistentDataPath + "/user.dat";
            }

            return _path;
        }
    }
    private static string _path = null;

    /// <summary>
    /// This is null when random selection is on, no positive id is selected, or the id is missing
    /// from Game.Data.m_skins. Otherwise a linear search returns the first match.
    /// </summary>
    public SkinSetting SkinSelected
    {
        get
        {
            SkinSetting setting = null;
            if (!m_randomSelection)
            {
                for (int i = 0; i < Game.Data.m_skins.Count; i++)
                {
                    SkinSetting s = Game.Data.m_skins[i];
                    if (m_skinSelected > 0 && m_skinSelected == s.m_id)
                    {
                        setting = s;
                        break;
                    }
                }
            }

            return setting;
        }
    }

    public void AddCurrency(int p_currency)
    {
        //Double gain if multi currency
        m_currency += p_currency;
        m_currencyCount += p_currency;

        // The bonus check reads Game.User, not this object. When that user owns skin 33 the amount
        // is added twice, so a balance of 10 plus 5 becomes 20.
        if (Game.User.m_skins.Contains(33))
        {
            m_currency += p_currency;
            m_currencyCount += p_currency;
        }

        // Only the balance is clamped, to 0 through 99999999. m_currencyCount is not clamped, so a
        // negative amount can lower it.
        m_currency = Mathf.Clamp(m_currency, 0, 99999999);

    }
}
