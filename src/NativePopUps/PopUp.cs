/*
 * Static popup calls that take text and caption, plus a parameterless delegate type for the OK
 * callback.
 */
namespace NativePopUps
{
	public class PopUp
	{
		public static void ShowMessageWindow(string messageText, string messageCaption)
		{
		}

		public static void ShowMessageWindow_OK(string messageText, string messageCaption, Del func_ok)
		{
		}

		public static void ShowRateWindow()
		{
		}

		/// <summary>
		/// Callback signature accepted by ShowMessageWindow_OK: it takes no arguments and returns
		/// nothing.
		/// </summary>
		public delegate void Del();
	}
}
