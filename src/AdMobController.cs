using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobController : MonoBehaviour {

public static AdMobController Instance;

private RewardedAd m_ExtraLifeRewardedAd;
private RewardedAd m_DoubleCoinRewardedAd;
private RewardedAd m_HourChallengeRewardedAd;
private RewardedAd m_DailyChallengeRewardedAd;

public event Action Action_LifeReward;
public event Action Action_DoubleCoinsReward;
public event Action Action_DailyReward;
public event Action Action_HourReward;
public event Action Action_RewardVideoClosed;

private string extraLifeId;
private string doubleCoinsId;
private string dailyChallengeId;
private string hourChallengeId;

private float m_Timer;
private float m_WaitTime = 30f;

public bool IsExtraLifeVideoReady
{
	get
	{
		if(m_ExtraLifeRewardedAd == null) return false;
		return m_ExtraLifeRewardedAd.IsLoaded();
	}
}

public bool IsDoubleCoinsVideoReady
{
	get
	{
		if(m_DoubleCoinRewardedAd == null) return false;
		return m_DoubleCoinRewardedAd.IsLoaded();
	}
}

	public bool IsDailyChallengeVideoReady
	{
		get
		{
			if(m_DailyChallengeRewardedAd == null) return false;
			return m_DailyChallengeRewardedAd.IsLoaded();
		}
	}

	public bool IsHourChallengeVideoReady
	{
		get
		{
			if(m_HourChallengeRewardedAd == null) return false;
			return m_HourChallengeRewardedAd.IsLoaded();
		}
	}

private void Awake()
{
	if(Instance == null)
	{
		Instance = this;
	}

	if(Instance != null && Instance != this) 
	{
		Destroy(this.gameObject);
	}

	DontDestroyOnLoad(this);
}// Awake

// Use this for initialization
private void Start () 
{
string appId = string.Empty;
	// Initialize the Google Mobile Ads SDK.

#if UNITY_ANDROID
	appId = "ADMOB_APP_ID_PLACEHOLDER";
#elif UNITY_IPHONE
	//for IOS
	appId = "ADMOB_APP_ID_PLACEHOLDER";
#else
	appId = "unexpected_platform";
#endif

	MobileAds.Initialize(appId);
	SetAdId();
	InitRewardVideo();
}// Start

private void Update()
{
m_Timer += Time.deltaTime;

	if(m_Timer >= m_WaitTime)
	{
		m_Timer = 0f;
		CheckLoadedAd();
	}
}// Update

private void CheckLoadedAd()
{
	if(!m_ExtraLifeRewardedAd.IsLoaded()) RequestExtraLife(extraLifeId);
	if(!m_DoubleCoinRewardedAd.IsLoaded()) RequestDoubleCoins(doubleCoinsId);
	if(!m_HourChallengeRewardedAd.IsLoaded()) RequestHourChallenge(hourChallengeId);
	if(!m_DailyChallengeRewardedAd.IsLoaded()) RequestDailyChallenge(dailyChallengeId);
}// CheckLoadedAd

//Setting AdId +HELP_TXT
private void SetAdId()
{
#if UNITY_ANDROID
	extraLifeId = "ADMOB_EXTRA_LIFE_UNIT_ID_PLACEHOLDER";
	doubleCoinsId = "ADMOB_DOUBLE_COINS_UNIT_ID_PLACEHOLDER";
	dailyChallengeId = "ADMOB_DAILY_CHALLENGE_UNIT_ID_PLACEHOLDER";
	hourChallengeId = "ADMOB_HOUR_CHALLENGE_UNIT_ID_PLACEHOLDER";
#elif UNITY_IPHONE

	//for IOS
	extraLifeId = "ADMOB_EXTRA_LIFE_UNIT_ID_PLACEHOLDER";
	doubleCoinsId = "ADMOB_DOUBLE_COINS_UNIT_ID_PLACEHOLDER";
	dailyChallengeId = "ADMOB_DAILY_CHALLENGE_UNIT_ID_PLACEHOLDER";
	hourChallengeId = "ADMOB_HOUR_CHALLENGE_UNIT_ID_PLACEHOLDER";
	
#else
	extraLifeId = "unexpected_platform";
	doubleCoinsId = "unexpected_platform";
	dailyChallengeId = "unexpected_platform";
	hourChallengeId = "unexpected_platform";
#endif
}// SetAdId

// Initialze Reward video ad from Admob
private void InitRewardVideo()
{
	RequestExtraLife(extraLifeId);
	RequestDoubleCoins(doubleCoinsId);
	RequestHourChallenge(hourChallengeId);
	RequestDailyChallenge(dailyChallengeId);
}// InitRewardVideo

// Show ad + HELP_TXT
public void ShowRewardVideo(VideoTypes _type)
{
	switch(_type)
	{
		case VideoTypes.daily:
			if (m_DailyChallengeRewardedAd.IsLoaded()) 
			{
				m_DailyChallengeRewardedAd.Show();
			}	
			break;
		case VideoTypes.hour:
			if (m_HourChallengeRewardedAd.IsLoaded()) 
			{
				m_HourChallengeRewardedAd.Show();
			}	
			break;
		case VideoTypes.life:
			if (m_ExtraLifeRewardedAd.IsLoaded()) 
			{
				m_ExtraLifeRewardedAd.Show();
			}	
			break;
		case VideoTypes.doublecoins:
			if (m_DoubleCoinRewardedAd.IsLoaded()) 
			{
				m_DoubleCoinRewardedAd.Show();
			}	
			break;
		default:
		break;
	}// switch(_type)

}// ShowRewardVideo

//_type, to find out the reward type available to the player
public enum VideoTypes
{ daily, hour, life, doublecoins };

	//EVENT FIRED WHEN VIDEO LOADED
	// OnAdLoaded 
	void HandleRewardedAdLoaded(object sender, EventArgs args)
	{
	}// HandleRewardedAdLoaded

  //EVENT FIRED WHEN REWARD EARNED
  // OnUserEarnedReward
  void HandleUserEarnedReward(object sender, Reward args)
  {
    string type = args.Type;
    double amount = args.Amount;

    if (type == "ExtraLife")
    {
      if (Action_LifeReward != null) Action_LifeReward();
      AppMetricaEventsManager.Instance.SendMetricaEvent(AppMetricaEventsManager.MetricaEventType.ADExtralife);
    }//  if (type == "ExtraLife")

    if (type == "DoubleCoin")
    {
      if (Action_DoubleCoinsReward != null) Action_DoubleCoinsReward();
      AppMetricaEventsManager.Instance.SendMetricaEvent(AppMetricaEventsManager.MetricaEventType.ADDoubleCoins);
    } // if (type == "DoubleCoin")

    if (type == "HourChallenge")
    {
      if (Action_HourReward != null) Action_HourReward();
      AppMetricaEventsManager.Instance.SendMetricaEvent(AppMetricaEventsManager.MetricaEventType.ADHourChallenge);
    }//if (type == "HourChallenge")

    if(type == "DailyX2")
    {
      if(Action_DailyReward != null) Action_DailyReward();
      AppMetricaEventsManager.Instance.SendMetricaEvent(AppMetricaEventsManager.MetricaEventType.ADDailyChallenge);
    }//if(type == "DailyX2")

    AppsFlyerController.Instance.SendAppsFlyerEvent(AppsFlyerController.RichEventTypes.AD_Rewarded);
  }// HandleUserEarnedReward

  // Callback that indicates the rewarded ad was closed. 
private void HandleExtraLifeAdClosed(object sender, EventArgs args)
{
    AppsFlyerController.Instance.SendAppsFlyerEvent(AppsFlyerController.RichEventTypes.AD_Closed);
    AppMetricaEventsManager.Instance.SendMetricaEvent(AppMetricaEventsManager.MetricaEventType.ADClosedExtraLife);
  RequestExtraLife(extraLifeId);
  if (Action_RewardVideoClosed != null) Action_RewardVideoClosed();
}


// Callback that indicates the rewarded ad was closed. 
private void HandleDoubleCoinsAdClosed(object sender, EventArgs args)
{
    AppsFlyerController.Instance.SendAppsFlyerEvent(AppsFlyerController.RichEventTypes.AD_Closed);
    AppMetricaEventsManager.Instance.SendMetricaEvent(AppMetricaEventsManager.MetricaEventType.ADClosedDoubleCoins);
  RequestDoubleCoins(doubleCoinsId);
  if (Action_RewardVideoClosed != null) Action_RewardVideoClosed();
}

// Callback that indicates the rewarded ad was closed. 
private void HandleDailyChallengeAdClosed(object sender, EventArgs args)
{
    AppsFlyerController.Instance.SendAppsFlyerEvent(AppsFlyerController.RichEventTypes.AD_Closed);
    AppMetricaEventsManager.Instance.SendMetricaEvent(AppMetricaEventsManager.MetricaEventType.ADClosedDailyChallenge);
	RequestDailyChallenge(dailyChallengeId);
	if (Action_RewardVideoClosed != null) Action_RewardVideoClosed();
}

// Callback that indicates the rewarded ad was closed. 
private void HandleHourChallengeAdClosed(object sender, EventArgs args)
{
    AppsFlyerController.Instance.SendAppsFlyerEvent(AppsFlyerController.RichEventTypes.AD_Closed);
    AppMetricaEventsManager.Instance.SendMetricaEvent(AppMetricaEventsManager.MetricaEventType.ADClosedHourChallenge);
	RequestHourChallenge(hourChallengeId);
	if (Action_RewardVideoClosed != null) Action_RewardVideoClosed();
}


private void RequestExtraLife(string _adUnitId)
{
	// Create the rewarded ad.
	this.m_ExtraLifeRewardedAd = new RewardedAd(_adUnitId);
		
	// Called when an ad request has successfully loaded.
	this.m_ExtraLifeRewardedAd.OnAdLoaded += HandleRewardedAdLoaded;

	// Called when the user should be rewarded for interacting with the ad.
	this.m_ExtraLifeRewardedAd.OnUserEarnedReward += HandleUserEarnedReward;

	// Called when the ad is closed.
	this.m_ExtraLifeRewardedAd.OnAdClosed += HandleExtraLifeAdClosed;

	// Load the rewarded ad with the request.
	AdRequest request = new AdRequest.Builder().Build();
	this.m_ExtraLifeRewardedAd.LoadAd(request);
}// RequestExtraLife


private void RequestDoubleCoins(string _adUnitId)
{
	this.m_DoubleCoinRewardedAd = new RewardedAd(_adUnitId);

	// Called when an ad request has successfully loaded.
	this.m_DoubleCoinRewardedAd.OnAdLoaded += HandleRewardedAdLoaded;

	// Called when the user should be rewarded for interacting with the ad.
	this.m_DoubleCoinRewardedAd.OnUserEarnedReward += HandleUserEarnedReward;

	// Called when the ad is closed.
	this.m_DoubleCoinRewardedAd.OnAdClosed += HandleDoubleCoinsAdClosed;

	// Load the rewarded ad with the request.
	AdRequest request = new AdRequest.Builder().Build();
	this.m_DoubleCoinRewardedAd.LoadAd(request);
}// RequestDoubleCoins


private void RequestDailyChallenge(string _adUnitId)
{
	// Create the rewarded ad.
	this.m_DailyChallengeRewardedAd = new RewardedAd(_adUnitId);

	// Called when an ad request has successfully loaded.
	this.m_DailyChallengeRewardedAd.OnAdLoaded += HandleRewardedAdLoaded;

	// Called when the user should be rewarded for interacting with the ad.
	this.m_DailyChallengeRewardedAd.OnUserEarnedReward += HandleUserEarnedReward;

	// Called when the ad is closed.
	this.m_DailyChallengeRewardedAd.OnAdClosed += HandleDailyChallengeAdClosed;

	// Load the rewarded ad with the request.
	AdRequest request = new AdRequest.Builder().Build();
	this.m_DailyChallengeRewardedAd.LoadAd(request);
}// RequestDailyChallenge

private void RequestHourChallenge(string _adUnitId)
{
	// Create the rewarded ad.
	this.m_HourChallengeRewardedAd = new RewardedAd(_adUnitId);

	// Called when an ad request has successfully loaded.
	this.m_HourChallengeRewardedAd.OnAdLoaded += HandleRewardedAdLoaded;

	// Called when the user should be rewarded for interacting with the ad.
	this.m_HourChallengeRewardedAd.OnUserEarnedReward += HandleUserEarnedReward;

	// Called when the ad is closed.
	this.m_HourChallengeRewardedAd.OnAdClosed += HandleHourChallengeAdClosed;

	// Load the rewarded ad with the request.
	AdRequest request = new AdRequest.Builder().Build();
	this.m_HourChallengeRewardedAd.LoadAd(request);
}// RequestHourChallenge

}//class AdMobController
