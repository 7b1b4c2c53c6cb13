// Stand-in for the app analytics SDK: reported events are logged by name.
using UnityEngine;

public interface IYandexAppMetrica
{
    void ReportEvent(string _message);
}

public class YandexAppMetricaConfig
{
}

public class AppMetrica : IYandexAppMetrica
{
    public static IYandexAppMetrica Instance { get; } = new AppMetrica();

    public void ReportEvent(string _message)
    {
        Debug.Log("AppMetrica event " + _message);
    }
}
