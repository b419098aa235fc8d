namespace SKU
{
	/// <summary>
	/// The device kind that user/login sends as os.
	/// </summary>
	public enum DeviceKind
	{
		DEVICE_KIND_ANDROID,
	}
}
