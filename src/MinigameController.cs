/*
 * Keeps the minigame entry button and its texts in step with whether the user can afford
 * Game.Data.m_priceMinigame, refreshing on Start, on every enable and on each CurrencyUpdateEvent.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MinigameController : MonoBehaviour
{
    public Text m_text;

    public GameObject m_button;

    public ButtonDisplay m_buttonDisplay;

    [FormerlySerializedAs("m_textFishing")]
    public Text m_textMinigame;

    [FormerlySerializedAs("m_priceFishing")]
    public Text m_priceMinigame;

    private void Start()
    {
        UpdateDisplay();
        NotificationSystem.Subscribe(this);
    }

    private void OnEnable()
    {
        UpdateDisplay();
    }

    public void HandleEvent(CurrencyUpdateEvent p_event)
    {
        UpdateDisplay();
    }

    public void OpenMinigame()
    {
        // Only checks the price; the charge is taken by MinigameSystem.Pay, not here.
        if (Game.User.m_currency >= Game.Data.m_priceMinigame)
        {
            SceneSystem.Load("SceneMinigame");
        }
    }

    public void UpdateDisplay()
    {
        bool lCanBuy = Game.User.m_currency >= Game.Data.m_priceMinigame;
        if (m_text != null)
        {
            // Shows the shortfall: a price of 100 with 40 currency gives 60; once affordable the
            // value is zero or negative.
            m_text.text = LanguageManager.GetStringForKey("minigame.next").Replace("[X]", (Game.Data.m_priceMinigame - Game.User.m_currency).ToString());
        }

        if (m_textMinigame != null)
        {
            m_textMinigame.text = LanguageManager.GetStringForKey("minigame.available").Replace("[X]", (Game.Data.m_priceMinigame).ToString());
        }

        if (m_priceMinigame != null)
        {
            m_priceMinigame.text = Game.Data.m_priceMinigame.ToString();
        }

        if (m_button != null)
        {
            m_button.SetActive(lCanBuy);
        }

        if (m_buttonDisplay != null)
        {
            m_buttonDisplay.SetEnable(lCanBuy);
        }
    }
}
