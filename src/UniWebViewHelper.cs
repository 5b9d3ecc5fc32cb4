/// <summary>
/// A helper class for common operations for UniWebView.
/// </summary>
public class UniWebViewHelper
{
	
	/// <summary>
	/// Always returns false.
	/// </summary>
	public static bool RunningOnRetinaIOS () {
		return false;
	}

}
