using System;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Authored mission definition. Missions refer to it by m_name, so names must be unique.
/// </summary>
[System.Serializable]
public class MissionData
{
    // name of the mission
    public string m_name;
    // description of the mission
    public string m_text;
    // difficulty level : 1 (easy), 2 (medium), 3 (hard)
    [Range(1, 3)] public int m_difficulty;
    // goal of the mission
    [Space] public MissionGoal m_goal;
    // value need to reach to complete the goal
    public int m_goalValue;

    [Space] public MissionType m_type;
    // if the type of the mission is a timer, how long the player have to complete it
    public int m_timer;

    [FormerlySerializedAs("m_conditionFish")]
    [Space] public bool m_conditionSkin;
    public bool m_conditionAction;

    [NonSerialized] string _description;

    public int Reward
    {
        get
        {
            // Any difficulty other than 2 or 3 pays the easy reward, for example 150 coins.
            int value = 150;
            if (this.m_difficulty == 3)
            {
                value = 500;
            }
            else if (this.m_difficulty == 2)
            {
                value = 300;
            }

            return value;
        }   
    }

    public string Description
    {
        get
        {
            // Cached after the first build, so a change of language or goal value is not picked up
            // by an existing instance.
            if (string.IsNullOrEmpty(this._description))
            {
                this._description = LanguageManager.GetStringForKey(this.m_text).Replace("[X]", m_goalValue.ToString()).Replace("[T]", this.m_timer.ToString());
            }

            return this._description;
        }
    }
}
