namespace EasyStorage
{
	/// <summary>
	/// Denotes behaviors to occur when a valid save device cannot be found when a save, load,
    /// or delete operation is specified.
	/// </summary>
	public enum SaveDeviceEventResponse
	{
		/// <summary>
		/// No action occurs. This means that the file action will fail.
		/// </summary>
		Nothing,

		/// <summary>
		/// The user will be prompted with the guide in order to select a new device.
		/// </summary>
		Prompt,

		/// <summary>
		/// The guide will appear first to allow the user to select a new device, and after
		/// a device has been selected, the requested action will execute.
		/// </summary>
		Force,
	}
}
