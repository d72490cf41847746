/*
 * Internal kinds of save device prompt: none, the selector, or a prompt or forced reselection
 * after a cancel or a disconnect.
 */
namespace EasyStorage
{
	/// <summary>
	/// Specifies different states that determine what kind of Save Device Prompt Event
	/// we are fireing to the user of the component.
	/// </summary>
	internal enum SaveDevicePromptState
	{
		None,

		ShowSelector,

		PromptForCanceled,

		ForceCanceledReselection,

		PromptForDisconnected,

		ForceDisconnectedReselection
	}
}
