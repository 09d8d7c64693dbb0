/*
 * Shows a reward amount as plain integer text in m_reward.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardDisplay : MonoBehaviour {
    public Text m_reward;

    public void SetReward(int p_reward){
		m_reward.text = p_reward.ToString();
    }
}
