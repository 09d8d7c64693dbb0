/*
 * Holds one player mission as a serializable record: the definition's name, progress, new flag,
 * skin condition and reward. The definition itself is looked up by that name on first access
 * through Data. Finished, Description and Percent are computed from the Success and Failed flags
 * and from the definition.
 */
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class Mission
{
    public int m_gameCount;
    public string m_missionData;
    public float m_progression;

    public bool m_new;
    [FormerlySerializedAs("m_conditionFish")]
    public int m_conditionSkin;
    public int m_conditionAction;

    public int m_reward;

    MissionData _data;

    public Mission(MissionData p_data)
    {
        m_new = true;
        m_missionData = p_data.m_name;
        _data = p_data;

        // m_conditionSkin is 0 in a new object, so a random owned skin id is drawn whenever the
        // definition sets its skin condition.
        if (_data.m_conditionSkin && m_conditionSkin <= 0)
        {
            this.m_conditionSkin = Game.User.m_skins[Random.Range(0, Game.User.m_skins.Count)];
        }

        m_reward = p_data.Reward;
    }

    public bool Failed { get; set; }

    public bool Success { get; set; }

    public bool Finished
    {
        get
        {
            return this.Success || this.Failed;
        }
    }

    public string Description
    {
        get
        {
            if (Data.m_conditionSkin)
            {
                string n = string.Empty;
                SkinSetting setting = Game.Data.m_skins.Find(f => f.m_id == this.m_conditionSkin);
                if (setting != null)
                {
                    n = setting.m_name;
                }

                // Replaces the [Z] placeholder with the required skin's name, or with an empty
                // string if no skin setting has that id.
                return this.Data.Description.Replace("[Z]", n);
            }

            return this.Data.Description;
        }
    }

    public MissionData Data
    {
        get
        {
            // Filled from the stored name on first access. It stays null if no definition has that
            // name.
            if (_data == null)
            {
                _data = Game.Data.m_missions.Find(m => m.m_name == this.m_missionData);
            }

            return _data;
        }
    }

    public float Percent
    {
        get
        {
            // Progress as a fraction of the goal: 3 toward a goal of 5 gives 0.6. Progress is
            // capped at the goal by MissionSystem, so this reaches 1 at most through that path.
            return m_progression / this.Data.m_goalValue;
        }
    }
}
