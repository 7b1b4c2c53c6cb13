/*
 * Sends a small set of AppsFlyer rich events through one shared instance that Awake sets up and
 * keeps across scene loads. Start sets the key and app id and initialises the AppsFlyer SDK. Each
 * event carries the same single value entry. Sending the first-launch event also writes the stored
 * first-launch flag that FirebaseController checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerController : MonoBehaviour
{
    public static AppsFlyerController Instance;

    public enum RichEventTypes
    {
         GamePlayed,
         AD_Rewarded,
         AD_Closed,
         FirstLaunch 
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);

    }


    void Start()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }


    public void SendAppsFlyerEvent(RichEventTypes _type)
    {
        SendEvent(_type);
    }

    private void SendEvent(RichEventTypes _type)
    {
        // Every event gets the same payload, af_value set to "1", whatever its type.
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_value", "1");
        string eventName = string.Empty;
        switch (_type)
        {
            case RichEventTypes.GamePlayed:
                eventName = "af_game_played";
                break;
            case RichEventTypes.AD_Rewarded:
                eventName = "af_ad_rewarded";
                break;
            case RichEventTypes.AD_Closed:
                eventName = "af_ad_closed";
                break;
            case RichEventTypes.FirstLaunch:
                eventName = "af_first_launch";
                // Storing 1 under this key means FirebaseController.Start, which sends this event
                // only while the key reads 0, will not send it on later launches.
                PlayerPrefs.SetInt(Constants.Bool_IsFirstLaunch, 1);
                break;
            default:
                break;
        }

        // An unmatched enum value leaves the name empty, and nothing is tracked.
        if(!string.IsNullOrEmpty(eventName))
        {
            AppsFlyer.trackRichEvent(eventName, eventValues);
        }
    }

}
