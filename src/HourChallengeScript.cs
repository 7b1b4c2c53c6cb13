/*
 * Runs the hourly rewarded-video panel. When a video is ready, enabling the object shows the
 * panel, subscribes RewardPlayer to Action_HourReward and works out the seconds left from the time
 * stored in PlayerPrefs. Update counts down to zero, then shows the ready view and stops. Watching
 * a video stores a time one hour ahead, restarts the countdown and adds the reward currency.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HourChallengeScript : MonoBehaviour 
{
    [SerializeField] private RectTransform m_MainContainer;
    [SerializeField] private RectTransform m_OnContainer;
    [SerializeField] private RectTransform m_OffContainer;
    [SerializeField] private Button m_ShowAdButton;
    [SerializeField] private Text m_TimerText;
    [SerializeField] private int m_RewardCurrency = 300;

    [SerializeField] float m_Timer = 3600;
    bool m_isCalculateTimer = true;

    void OnEnable () 
    {
        // With no video ready, the panel is hidden and the method returns before subscribing or
        // reading the timer.
        if (!AdMobController.Instance.IsHourChallengeVideoReady)
        {
            m_MainContainer.gameObject.SetActive(false);
            return;
        }
        else
        {
            m_MainContainer.gameObject.SetActive(true);
        }

        AdMobController.Instance.Action_HourReward += RewardPlayer;
        CalculateTimer();
	}

    private void OnDisable()
    {
        AdMobController.Instance.Action_HourReward -= RewardPlayer;
    }

    void Start()
    {
        m_ShowAdButton.onClick.AddListener(ShowAdButtonClick);
    }

    void Update()
    {
        if (!m_isCalculateTimer)
        {
            return;
        }
        // Once SetActiveUIContainer sees the timer at or below zero, it clears m_isCalculateTimer,
        // so this branch runs once per countdown.
        if (m_Timer > 0)
        {
            Timer();
        }
        else
        {
            SetActiveUIContainer();
        }
    }

    void Timer()
    {
        m_Timer -= Time.deltaTime;
        int seconds = (int)(m_Timer % 60);
        int minutes = (int)(m_Timer / 60) % 60;
        // Shows minutes and seconds only, and minutes wrap at 60, so a full 3600 seconds shows
        // 00:00 and one frame later 59:59.
        string timer = string.Format("{0:00}:{1:00}", minutes, seconds);

        m_TimerText.text = timer;
    }

    void CalculateTimer()
    {
        DateTime currentTimer = System.DateTime.Now;
        // No stored time means now, so the panel starts in the ready state.
        DateTime storedtime = System.DateTime.Parse(PlayerPrefs.GetString(Constants.Challenge_HourChallenge, System.DateTime.Now.ToString()));

        TimeSpan deltaTime = storedtime - currentTimer;
        m_Timer = (float)deltaTime.TotalSeconds;

        SetActiveUIContainer();
    }

    void SetActiveUIContainer()
    {
        bool isHourChallengeReady = m_Timer > 0 ? false : true;

        m_isCalculateTimer = !isHourChallengeReady;
        m_OnContainer.gameObject.SetActive(isHourChallengeReady);
        m_OffContainer.gameObject.SetActive(!isHourChallengeReady);
    }

    void ShowAdButtonClick()
    {
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.MenuTap);
        if (AdMobController.Instance.IsHourChallengeVideoReady)
        {
            AdMobController.Instance.ShowRewardVideo(AdMobController.VideoTypes.hour);
        }
    }

    void RewardPlayer()
    {
        PlayerPrefs.SetString(Constants.Challenge_HourChallenge, System.DateTime.Now.AddHours(1).ToString());
        CalculateTimer();

        GameCurrencyController.Instance.AddCurrency = m_RewardCurrency;
    }
}
