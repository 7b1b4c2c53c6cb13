/// <summary>
/// Reasons a device ID request can fail: unknown, network, or invalid response.
/// </summary>
public enum YandexAppMetricaRequestDeviceIDError
{
	UNKNOWN,
	NETWORK,
	INVALID_RESPONSE
}
