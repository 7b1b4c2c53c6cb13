/*
 * Maps a fixed set of ad and game outcomes to AppMetrica event names and reports them through one
 * shared instance. Awake makes the first instance the shared Instance, keeps it across scene loads
 * and caches the AppMetrica reporter. Callers should reach SendMetricaEvent through Instance only
 * after that Awake has run, since the reporter is assigned there.
 */
using UnityEngine;

public class AppMetricaEventsManager : MonoBehaviour
{
    private IYandexAppMetrica m_Metrica;
    public static AppMetricaEventsManager Instance;

    public enum MetricaEventType
    {
        ADExtralife,
        ADDoubleCoins,
        ADDailyChallenge,
        ADHourChallenge,
        ADClosedExtraLife,
        ADClosedDoubleCoins,
        ADClosedDailyChallenge,
        ADClosedHourChallenge,
        GamePlayed
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // A later copy destroys its own GameObject, and Instance keeps pointing at the first one.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);
        m_Metrica = AppMetrica.Instance;
    }

    public void SendMetricaEvent(MetricaEventType _type, string _partEventName = null)
    {
        // An enum value with no case leaves the name empty, and the empty-name check below then
        // sends nothing.
        string name = string.Empty;
        switch (_type)
        {
            case MetricaEventType.ADExtralife:
                name = "AD_Extra_Life_Rewarded";
                break;
            case MetricaEventType.ADDoubleCoins:
                name = "AD_Double_Coins_Rewarded";
                break;
            case MetricaEventType.ADDailyChallenge:
                name = "AD_Daily_Challenge_Rewarded";
                break;
            case MetricaEventType.ADHourChallenge:
                name = "AD_Hour_Challenge_Rewarded";
                break;
            case MetricaEventType.ADClosedExtraLife:
                name = "AD_Extra_Life_Closed";
                break;
            case MetricaEventType.ADClosedDoubleCoins:
                name = "AD_Double_Coins_Closed";
                break;
            case MetricaEventType.ADClosedDailyChallenge:
                name = "AD_Daily_Challenge_Closed";
                break;
            case MetricaEventType.ADClosedHourChallenge:
                name = "AD_Hour_Challenge_Closed";
                break; 
            case MetricaEventType.GamePlayed:
                name = "Game_Played";
                break;
            default:
                break;
        }
        // Every value listed in the switch sets a non-empty name, so only unlisted values are
        // dropped here.
        if(!string.IsNullOrEmpty(name))
        {
            SendMetricaEvent(name);
        }
    }

    /// <summary>
    /// Reports only the bare event name, with no parameters attached.
    /// </summary>
    private void SendMetricaEvent(string _name)
    {
        m_Metrica.ReportEvent(_name);
    }
}
