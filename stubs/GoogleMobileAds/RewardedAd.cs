// Stand-in for the mobile ads SDK's rewarded video: an ad loads at once; Show plays it over the
// next frames, then pays its unit's reward and closes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string _appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardedAd
    {
        /// <summary>
        /// The reward each ad unit pays, as set in the ad network's console.
        /// </summary>
        private static readonly Dictionary<string, string> s_UnitRewards = new Dictionary<string, string>
        {
            { "ADMOB_EXTRA_LIFE_UNIT_ID_PLACEHOLDER", "ExtraLife" },
            { "ADMOB_DOUBLE_COINS_UNIT_ID_PLACEHOLDER", "DoubleCoin" },
            { "ADMOB_DAILY_CHALLENGE_UNIT_ID_PLACEHOLDER", "DailyX2" },
            { "ADMOB_HOUR_CHALLENGE_UNIT_ID_PLACEHOLDER", "HourChallenge" },
        };
        private const float c_PlaySeconds = 0.5f;

        private string m_UnitId;
        private bool m_IsLoaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        public RewardedAd(string _unitId)
        {
            m_UnitId = _unitId;
        }

        public void LoadAd(AdRequest _request)
        {
            m_IsLoaded = s_UnitRewards.ContainsKey(m_UnitId);
            if (m_IsLoaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return m_IsLoaded;
        }

        public void Show()
        {
            m_IsLoaded = false;
            Debug.Log("Ad playing: " + m_UnitId);
            EngineLoop.After(c_PlaySeconds, () =>
            {
                OnUserEarnedReward?.Invoke(this, new Reward { Type = s_UnitRewards[m_UnitId], Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
