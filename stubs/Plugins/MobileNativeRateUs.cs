// Stand-in for the Mobile Native Popups rate-us dialog: keeps the popup shown and answers its buttons.
using System;
using UnityEngine;

public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeRateUs
{
	/// <summary>The popup on screen (null when none); the host answers it with Answer.</summary>
	public static MobileNativeRateUs Shown;

	public readonly string title, message, yes, later, no;
	public string appleId = "", androidAppUrl = "";
	public MNDialogResult? Result;
	public event Action<MNDialogResult> OnComplete;

	public MobileNativeRateUs(string title, string message, string yes, string later, string no)
	{
		this.title = title; this.message = message; this.yes = yes; this.later = later; this.no = no;
	}

	public void SetAppleId(string id) { appleId = id; }
	public void SetAndroidAppUrl(string url) { androidAppUrl = url; }
	public void Start() { Shown = this; }

	/// <summary>The player presses a button: rating opens the store page; the popup closes and OnComplete fires.</summary>
	public void Answer(MNDialogResult result)
	{
		Result = result;
		if (Shown == this) Shown = null;
		if (result == MNDialogResult.RATED) Application.OpenURL(androidAppUrl);
		if (OnComplete != null) OnComplete(result);
	}
}
