// Stand-in for the UniWebView plugin and its demo script: a web view that keeps its page, visibility and scripts run.
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public string url = "";
	/// <summary>The page loaded (showing loads url when it is not), whether the view is shown, the scripts evaluated.</summary>
	public string currentUrl;
	public bool IsShowing;
	public readonly List<string> Scripts = new List<string>();

	public void Load() { currentUrl = url; }

	public void Show()
	{
		if (currentUrl != url) Load();
		IsShowing = true;
	}

	public void Hide() { IsShowing = false; }

	public void EvaluatingJavaScript(string javaScript) { Scripts.Add(javaScript); }
}

public class UniWebDemo : MonoBehaviour
{
	public UniWebView webView;

	/// <summary>Shows an alert in the demo's web view (on this object when none is set) with the seconds taken.</summary>
	public void ShowAlertInWebview(float time, bool first)
	{
		if (webView == null) webView = GetComponent<UniWebView>();
		if (webView == null) return;
		webView.EvaluatingJavaScript("alert('" + (first ? "First hit" : "Hit") + " after " + time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " s');");
	}
}
