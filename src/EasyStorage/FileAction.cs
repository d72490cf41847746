using System.IO;

namespace EasyStorage
{
	/// <summary>
	/// Represents the method that will handle the callback functions during the save and load operations
	/// of IAsyncFileStorage.
	/// </summary>
	/// <param name="stream">The stream being passed to the function.</param>
	public delegate void FileAction( Stream stream );
}
