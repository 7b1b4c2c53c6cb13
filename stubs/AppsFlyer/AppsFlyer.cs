// Stand-in for the attribution analytics SDK: events are logged with their values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string _key)
    {
    }

    public static void setAppID(string _appId)
    {
    }

    public static void init(string _key, string _callbackObject)
    {
    }

    public static void trackRichEvent(string _eventName, Dictionary<string, string> _eventValues)
    {
        Debug.Log("AppsFlyer event " + _eventName + " {" + string.Join(", ", _eventValues.Select(v => v.Key + ": " + v.Value)) + "}");
    }
}
