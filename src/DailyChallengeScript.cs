/*
 * Runs the daily reward panel: a grid of day items built from a JSON asset, a countdown to the
 * next claim, and two claim paths (a direct button and a rewarded video). The next-claim time and
 * the current day number live in PlayerPrefs. CalculateTimer turns the stored time into seconds
 * left, Update counts that down, and SetActiveUIContainer switches the on/off views and button
 * states. Claiming writes a time one day ahead, advances the day and recomputes the timer. The
 * video path claims through Action_DailyReward, which is subscribed only while the object is
 * enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DailyChallengeScript : MonoBehaviour 
{
    [SerializeField] private RectTransform m_OnContainer;
    [SerializeField] private RectTransform m_OffContainer;
    [SerializeField] private RectTransform m_DailyChallengeContainer;
    [SerializeField] private RectTransform m_ListGridContainer;

    [SerializeField] private Button m_OpenDailyListButton;
    [SerializeField] private Button m_GetWithAdButton;
    [SerializeField] private Button m_GetButton;

    [SerializeField] private Text m_TimerText;
    [SerializeField] private Text m_CurrencyText;

    [SerializeField] private GameObject m_DailyItemPrefab;
    [SerializeField] private Image m_GetGlow;
    [SerializeField] private Image m_GetAdGlow;

    /// <summary>
    /// This is the multiplier on currency rewards. Both claim paths pass this same value, so the
    /// currency granted equals the item's value.
    /// </summary>
    const int m_RewardKoef = 1;
    DailyModel m_DailyChallengeModel;
    List<DailyItemSettings> m_RewardsList = new List<DailyItemSettings>();
    DailyItemSettings m_CurrentReward;

    bool m_IsDailyChallengeReady = false;
    int m_CurrentDay = 1;
    /// <summary>
    /// Initial value only; CalculateTimer overwrites it on every enable.
    /// </summary>
    float m_Timer = 25000;

    // Use this for initialization
    void OnEnable()
    {
        // On the first activation this runs before Start, so the timer and readiness are set
        // before the item list exists.
        SetAdUIState();
        CalculateTimer();
        m_CurrencyText.text = GameCurrencyController.Instance.GetCurrency.ToString();

        AdMobController.Instance.Action_DailyReward += RewardPlayer;
    }

    private void OnDisable()
    {
        AdMobController.Instance.Action_DailyReward -= RewardPlayer;
    }

    void Start()
    {
        m_OpenDailyListButton.onClick.AddListener(OpenDailyChallenge);
        m_GetButton.onClick.AddListener(GetButtonClick);
        m_GetWithAdButton.onClick.AddListener(GetWithAdButtonClick);

        m_DailyChallengeModel = new DailyModel 
        { 
            DailyItemsList = new List<DailyItem>(),
        };
        CreateDailyItemsList();
    }

    void CreateDailyItemsList()
    {
        // Defaults to day 1 when nothing is saved.
        m_CurrentDay = PlayerPrefs.GetInt(Constants.DailyChallenge_CurrentDay, 1);

        string json = Resources.Load<TextAsset>(Constants.Resourses_DailyChallengePath).text;
        m_DailyChallengeModel = JsonUtility.FromJson<DailyModel>(json);

        foreach (DailyItem item in m_DailyChallengeModel.DailyItemsList)
        {
            GameObject itemObject = Instantiate(m_DailyItemPrefab, m_ListGridContainer);
            DailyItemSettings itemSettings = itemObject.GetComponent<DailyItemSettings>();
            itemSettings.SetSettings = item;

            m_RewardsList.Add(itemSettings);
            // Only an item whose DayIndex equals the saved day becomes the current reward; the saved
            // day wraps to 1 after the last, so one matches.
            if (m_CurrentDay == item.DayIndex)
            {
                m_CurrentReward = itemSettings;
            }
        }
    }

    void Update()
    {
        Timer();
    }

    void Timer()
    {
        // Holds the time left in seconds, and it keeps decreasing below zero after the claim
        // becomes available.
        m_Timer -= Time.deltaTime;
        
        int seconds = (int)(m_Timer % 60);
        int minutes = (int)(m_Timer / 60) % 60;
        // Hours wrap at 24, so a remaining time of 90000 seconds (25 hours) shows as 01:00:00.
        int hours = (int)(m_Timer / 3600) % 24;
        string timer = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);

        m_TimerText.text = timer;

        // The flag makes this fire once per countdown, because SetActiveUIContainer sets it to
        // true once the timer is at or below zero.
        if (m_Timer <= 0 && !m_IsDailyChallengeReady)
        {
            SetActiveUIContainer();
        }
    }

    void CalculateTimer()
    {
        DateTime currentTimer = System.DateTime.Now;
        // With no stored time the default is now, so the difference is about zero and the reward
        // counts as ready. The string is written by CalculateReward with DateTime.ToString and
        // read back with DateTime.Parse.
        DateTime storedtime = System.DateTime.Parse(PlayerPrefs.GetString(Constants.Challenge_DailyChallenge, System.DateTime.Now.ToString()));

        // Stored time minus now is positive while waiting and zero or negative once the claim time
        // has passed.
        TimeSpan deltaTime = storedtime - currentTimer;
        m_Timer = (float)deltaTime.TotalSeconds;
        
        SetActiveUIContainer();
    }

    void SetActiveUIContainer()
    {
        // Readiness is set here, from OnEnable, after a claim and when the countdown reaches zero.
        m_IsDailyChallengeReady = m_Timer > 0 ? false : true;

        m_OnContainer.gameObject.SetActive(m_IsDailyChallengeReady);
        m_OffContainer.gameObject.SetActive(!m_IsDailyChallengeReady);

        m_GetButton.interactable = m_IsDailyChallengeReady;
        m_GetGlow.gameObject.SetActive(m_IsDailyChallengeReady);
        SetAdUIState();

        m_GetWithAdButton.interactable = m_IsDailyChallengeReady;
        // The ad glow that SetAdUIState may have just shown is switched off last.
        m_GetAdGlow.gameObject.SetActive(false);
    }
    void SetAdUIState()
    {
        // The video button is shown or hidden by ad availability alone; its interactability is set
        // separately from readiness.
        if (!AdMobController.Instance.IsDailyChallengeVideoReady)
        {
            m_GetWithAdButton.gameObject.SetActive(false);
            m_GetAdGlow.gameObject.SetActive(false);
        }
        else
        {
            m_GetWithAdButton.gameObject.SetActive(true);
            m_GetAdGlow.gameObject.SetActive(true);
        }
    }

    void OpenDailyChallenge()
    {
        m_DailyChallengeContainer.gameObject.SetActive(true);
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
    }

    void GetWithAdButtonClick()
    {
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
        if (AdMobController.Instance.IsDailyChallengeVideoReady)
        {
            // RewardPlayer grants the reward when the video completes and Action_DailyReward fires.
            AdMobController.Instance.ShowRewardVideo(AdMobController.VideoTypes.daily);
        }
    }

    void GetButtonClick()
    {
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
        CalculateReward(m_RewardKoef);
    }

    void RewardPlayer()
    {
        CalculateReward(m_RewardKoef);
    }

    void CalculateReward(int _koef)
    {
        // The next claim opens one day from now. For the day index, 7 items with day 7 claimed
        // saves 7 % 7 + 1 = 1, and day 3 saves day 4.
        PlayerPrefs.SetString(Constants.Challenge_DailyChallenge, DateTime.Now.AddDays(1).ToString());
        // Saved before CalculateTimer so item states read the next day on their next OnEnable; the
        // day after the last is day 1 again.
        PlayerPrefs.SetInt(Constants.DailyChallenge_CurrentDay, m_CurrentReward.GetDayIndex % m_RewardsList.Count + 1);
        // The fresh stored time gives about 86400 seconds here, so the panel switches to its
        // waiting state.
        CalculateTimer();

        m_DailyChallengeContainer.gameObject.SetActive(false);

        // The reward is granted from the item just claimed, before m_CurrentReward moves on to the
        // next day below.
        switch (m_CurrentReward.GetType)
        {
            case DailyItemSettings.DailyTypes.CURRENCY:
                GameCurrencyController.Instance.AddCurrency = m_CurrentReward.GetCurrency * _koef;
                break;
            case DailyItemSettings.DailyTypes.CUBE:
                // A cube reward is recorded by setting the item's skin code key to 1 in
                // PlayerPrefs.
                PlayerPrefs.SetInt(m_CurrentReward.GetSkinCode, 1);
                break;
        }
        // Looks up the item for the newly saved day; Find returns null if no item has that
        // DayIndex.
        m_CurrentReward = m_RewardsList.Find(r => r.GetDayIndex == PlayerPrefs.GetInt(Constants.DailyChallenge_CurrentDay));

        m_CurrencyText.text = GameCurrencyController.Instance.GetCurrency.ToString();
    }
}
