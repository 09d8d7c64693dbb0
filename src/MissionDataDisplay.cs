/*
 * Shows one mission as a UI row: its description, reward, a success check, and progress as both a
 * bar and text. SetMission refreshes the row only for a different mission or when progress has
 * changed since the last refresh. After the first refresh of a mission it clears that mission's
 * new flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class MissionDataDisplay : MonoBehaviour
{
    public Text m_text;
    public Text m_currency;

    public GameObject m_check;

    public Text m_progressText;
    public Slider m_progressBar;
    public GameObject m_progressFill;

    private Mission _mission;
    /// <summary>
    /// -1 marks that no progress has been recorded yet.
    /// </summary>
    float _lastProgress = -1;

    /// <summary>
    /// Set the current mission, update the display if the mission changed
    /// </summary>
    /// <param name="p_mission"></param>
    public void SetMission(Mission p_mission)
    {
        // Comparing against the last seen progress catches a mission that advanced in place,
        // because callers pass the same object again after each update.
        if (this._mission != p_mission || (p_mission != null && p_mission.m_progression != this._lastProgress))
        {
            this._mission = p_mission;
            this._lastProgress = this._mission != null ? this._mission.m_progression : -1;

            this.UpdateDisplay();

            if (this._mission != null)
            {
                // Cleared after UpdateDisplay, so a new mission shows the new label on this
                // refresh and the counter on the next.
                this._mission.m_new = false;
            }
        }
    }

    /// <summary>
    /// update the display from the current mission
    /// </summary>
    void UpdateDisplay()
    {
        if (this._mission != null)
        {
            if (this.m_progressFill != null)
            {
                this.m_progressFill.SetActive(this._mission.m_progression > 0);
            }

            if (this.m_progressBar != null)
            {
                if (this._mission.Success)
                {
                    this.m_progressBar.gameObject.SetActive(false);
                }
                else
                {
                    this.m_progressBar.gameObject.SetActive(true);
                }
                // Never below 0.1, so a mission at 0 of 5 still shows a sliver; 2 of 5 shows 0.4.
                this.m_progressBar.value = Mathf.Max(0.1f, this._mission.Percent);
            }

            if (this.m_check != null)
            {
                this.m_check.SetActive(this._mission.Success);
            }

            if (this.m_progressText != null)
            {
                if (this._mission.Success)
                {
                    this.m_progressText.text = LanguageManager.GetStringForKey("mission.success");
                }
                else if (this._mission.m_new)
                {
                    this.m_progressText.text = LanguageManager.GetStringForKey("info.new");
                }
                else
                {
                    // Progress is truncated, so 2.9 seconds of a 10 second goal reads 2/10.
                    this.m_progressText.text = ((int)this._mission.m_progression) + "/" + this._mission.Data.m_goalValue;
                }
            }

            if (this.m_text != null)
            {
                this.m_text.text = this._mission.Description;
            }

            if (this.m_currency != null)
            {
                this.m_currency.text = this._mission.m_reward.ToString();
            }
        }
    }
}
