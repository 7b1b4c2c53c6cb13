/// <summary>
/// Handles configuration updates.
/// </summary>
public delegate void ConfigUpdateHandler(YandexAppMetricaConfig config);
