/*
 * Displays one day of the daily reward grid. SetSettings copies a DailyItem's fields and sets the
 * icon or the currency text by reward type. It then shows the item as past, current or future by
 * comparing the item's day with the day saved in PlayerPrefs. The state check repeats on enable,
 * so items reflect a new saved day the next time they are enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyItemSettings : MonoBehaviour 
{
    public enum DailyTypes
    {
        CURRENCY,
        CUBE,
    }

    [SerializeField] private RectTransform m_ActiveContainer;
    [SerializeField] private RectTransform m_DisabledContainer;

    [SerializeField] private Image m_ActiveIcon;
    [SerializeField] private Text m_CurrencyText;
    [SerializeField] private Text m_DisabledCurrencyText;

    [SerializeField] private Image m_EnabledIcon;
    [SerializeField] private Image m_DisableIcon;

    [SerializeField] private Text m_DayText;
    [SerializeField] private Text m_DisabledDayText;

    DailyTypes DailyType;
    int CurrencyValue;
    int DayIndex;
    string CubeCode;

    /// <summary>
    /// This stays false until SetSettings runs. Instantiate enables the object and calls OnEnable
    /// before SetSettings, so CheckItemState must skip that first call.
    /// </summary>
    bool m_IsSettingsExist;

    #region Getters
    /// <summary>
    /// Hides the inherited object GetType method, so GetType on a DailyItemSettings reference
    /// yields this DailyTypes value.
    /// </summary>
    public DailyTypes GetType
    {
        get
        {
            return DailyType;
        }
    }
    public int GetCurrency
    {
        get
        {
            return CurrencyValue;
        }
    }
    public int GetDayIndex
    {
        get
        {
            return DayIndex;
        }
    }
    public string GetSkinCode
    {
        get
        {
            return CubeCode;
        }
    }
    #endregion

    #region Setters
    public DailyItem SetSettings
    {
        set
        {
            DailyType = value.DailyType;
            CurrencyValue = value.Currency;
            DayIndex = value.DayIndex;
            CubeCode = value.SkinCode;

            m_IsSettingsExist = true;
            RebuildDailyByType();
            CheckItemState();
        }
    }
    #endregion

    void OnEnable()
    {
        CheckItemState();
    }

    void RebuildDailyByType()
    {
        
        if (DailyType == DailyTypes.CUBE)
        {
            // Day 3 loads the sprite at DailyChallenge/3_daily, and the active and disabled icons
            // share it.
            Sprite skinSprite = Resources.Load<Sprite>("DailyChallenge/" + DayIndex + "_daily");
            m_EnabledIcon.sprite = m_DisableIcon.sprite = skinSprite;
            
            m_CurrencyText.text = m_DisabledCurrencyText.text = string.Empty;
        }
        else
        {
            // Currency items keep their prefab icons and show only the amount.
            m_CurrencyText.text = m_DisabledCurrencyText.text = CurrencyValue.ToString();
        }
    }

    void CheckItemState()
    {
        if (!m_IsSettingsExist)
            return;

        m_DayText.text = m_DisabledDayText.text = "Day " + DayIndex.ToString();

        // With saved day 3, days 1 and 2 are past (active look, no active icon), day 3 is current,
        // and day 4 and later show the disabled view. Defaults to day 1.
        int currentDay = PlayerPrefs.GetInt(Constants.DailyChallenge_CurrentDay, 1);

        if (DayIndex < currentDay)
        {
            m_ActiveContainer.gameObject.SetActive(true);
            m_ActiveIcon.gameObject.SetActive(false);
            m_DisabledContainer.gameObject.SetActive(false);
        }
        else if (DayIndex == currentDay)
        {
            m_ActiveContainer.gameObject.SetActive(true);
            m_ActiveIcon.gameObject.SetActive(true);
            m_DisabledContainer.gameObject.SetActive(false);

            // Only the active label changes; the disabled label keeps its Day N text.
            m_DayText.text = "Next day";
        }
        else
        {
            m_ActiveContainer.gameObject.SetActive(false);
            m_ActiveIcon.gameObject.SetActive(false);
            m_DisabledContainer.gameObject.SetActive(true);
        }
    }
}
