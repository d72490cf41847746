namespace EasyStorage
{
	/// <summary>
	/// Specifies operations that are allowed in the IAsyncFileStorage class.
	/// </summary>
	internal enum SaveOperation
	{
		/// <summary>
		/// Saves a specific file.
		/// </summary>
		Save,
	}
}
