namespace ElneRex.UI
{
	/// <summary>
	/// Receiver of the hardware back button; true when it handled the press.
	/// </summary>
	public interface IUIBackButtonListener
	{
		bool BackButtonPressed();
	}
}
