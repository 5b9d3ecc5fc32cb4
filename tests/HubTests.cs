/*
 * Exercises the SystemaScript hub through an opened Player: web view, ads, billing, video
 * recording, Facebook, language and prefs. Most tests open a fresh Player and take its Hub. The
 * Facebook tests first fill SPFacebook's static account, friends, pages, scores and posts through
 * FacebookHub. Log swaps Console.Error for the length of an action, so a test can assert on the
 * lines the hub writes there. xUnit builds a new class instance per test and disposes it
 * afterwards, so Dispose resets the shared static state between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The hub (SystemaScript) and its parts: web view, ads, billing, video, Facebook, language, prefs (Part G).
public class HubTests : IDisposable
{
	// Leaves the stand-ins as the next tests expect them: no Facebook account or friends, an English system.
	public void Dispose()
	{
		// These members are static and shared by every test in the process; without this reset,
		// the account set by FacebookHub would carry into later tests.
		SPFacebook.Account = null;
		SPFacebook.Friends.Clear();
		SPFacebook.LikedPages.Clear();
		Host.SystemLanguage = SystemLanguage.English;
	}

	/// <summary>The lines the Unity stand-in's Debug wrote while the action ran.</summary>
	public static string[] Log(Action action)
	{
		// The previous writer is kept and restored in finally, so a throwing action or failed
		// assertion still leaves Console.Error as it was.
		TextWriter old = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try { action(); } finally { Console.SetError(old); }
		// StringSplitOptions.None keeps empty entries, including the one after the last newline,
		// so exact-match Contains checks compare whole lines.
		return log.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
	}

	[Fact]
	public void MoreGamesShowsAndHidesTheWebView()
	{
		// The hub comes from an opened Player, so it has run its scene setup before the call.
		SystemaScript hub = new Player().Open().Hub;
		hub.MoreGamesOpen();
		Assert.True(hub.web[0].IsShowing);
		hub.MoreGamesClose();
		Assert.False(hub.web[0].IsShowing);
	}

	[Fact]
	public void VideoAdRewardsTheCaller()
	{
		SystemaScript hub = new Player().Open().Hub;
		// The hub's own gameObject is passed as the caller, and the logged line must end with the
		// Android video ad id from customPlayerPrefs.
		string[] log = Log(() => hub.VideoAdsOpen(hub.gameObject));
		Assert.Contains(log, l => l.StartsWith("Successful video ad") && l.EndsWith(hub.customPlayerPrefs.videoAdsIDand));
	}

	[Fact]
	public void PopupShowsTheBannerUnlessNoAds()
	{
		Player p = new Player().Open();
		p.Popup.OpenPopup(new GUIContent("Hello"));
		// Single also asserts that the ad manager holds exactly one banner after the first popup.
		UM_Banner banner = UM_AdManager.instance.Banners.Values.Single();
		Assert.True(banner.IsOnScreen);
		// The short waits give the popup time to close across frames before the banner is checked.
		p.Wait(0.1f).Click("Cancel").Wait(0.1f);
		Assert.False(banner.IsOnScreen);
		// With "noads" set, the next popup leaves the banner off, yet the interstitial call below
		// is still counted once.
		p.Hub.ppScript.SetBool("noads", true);
		p.Popup.OpenPopup(new GUIContent("Hello"));
		Assert.False(banner.IsOnScreen);
		p.Hub.GoogleAdsInterstitial();
		Assert.Equal(1, UM_AdManager.instance.InterstitialsShown);
	}

	[Fact]
	public void RateAppShowsThePopup()
	{
		SystemaScript hub = new Player().Open().Hub;
		hub.RateAppPopUp();
		// Same checks identity: the hub's own rate popup is the one shown, carrying both store ids
		// from customPlayerPrefs.
		Assert.Same(hub.ratePopUp, MobileNativeRateUs.Shown);
		Assert.Equal(hub.customPlayerPrefs.rateAppIDios, hub.ratePopUp.appleId);
		Assert.Equal(hub.customPlayerPrefs.rateAppIDand, hub.ratePopUp.androidAppUrl);
	}

	[Fact]
	public void ProductsFillOncePerConnection()
	{
		Player p = new Player().Open();
		string[] ids = { "noAds", "Undeads", "Humans" };
		Assert.Equal(ids, p.Hub.inappProds.Select(x => x.id));
		// The first product's title is changed after the list is built. Restarting billing must
		// not add duplicates, and the title read back drops the parenthesised part: "No ads
		// (Chess)" becomes "No ads " with its trailing space.
		UltimateMobileSettings.Instance.InAppProducts[0].AndroidTemplate.title = "No ads (Chess)";
		p.Hub.inapp.StartIAP(p.Hub.gameObject);
		p.Wait(0.1f);
		Assert.Equal(ids, p.Hub.inappProds.Select(x => x.id));
		Assert.Equal("No ads ", p.Hub.inappProds[0].title);
	}

	[Fact]
	public void PurchaseAndRestoreAnswerUnpaid()
	{
		Player p = new Player().Open();
		// The menu's gameObject is the caller here, and the wait lets the purchase result arrive.
		string[] log = Log(() => { p.Hub.InAppBuyProduct("Humans", p.Menu.gameObject); p.Wait(0.1f); });
		Assert.Contains("Purchase Fail", log);
		Assert.Equal("Humans", p.Hub.inapp.result.product.id);
		Assert.False(p.Hub.inapp.result.isSuccess);
		UM_PurchaseResult restored = null;
		// The listener stores the event data as a UM_PurchaseResult. restored is read right after
		// the restore call with no wait, so the event has to fire within that call.
		IOSInAppPurchaseManager.instance.addEventListener("restore_transaction_complete", e => restored = (UM_PurchaseResult)e.data);
		p.Hub.InAppRestoreIosProducts();
		Assert.False(restored.isSuccess);
	}

	[Fact]
	public void RecordedVideoUploadsToTheCaller()
	{
		SystemaScript hub = new Player().Open().Hub;
		// Recording sets Everyplay.IsRecording and stopping clears it; sharing afterwards opens
		// the modal and logs the upload line.
		hub.VideoRecordingStart(hub.gameObject);
		Assert.True(Everyplay.IsRecording);
		hub.VideoRecordingStop();
		Assert.False(Everyplay.IsRecording);
		string[] log = Log(hub.VideoRecordingSharePage);
		Assert.True(Everyplay.SharingModalShown);
		Assert.Contains(log, l => l.StartsWith("Video uploadato"));
	}

	static SystemaScript FacebookHub(bool signedUp = true)
	{
		// Passing false leaves no account, which drives the failure paths in
		// FacebookSignedOutFails.
		SPFacebook.Account = signedUp ? new FacebookUserInfo { id = "100", name = "Ann", username = "ann", email = "ann@example.com" } : null;
		// There are three friends, and FacebookFriendsList later asks for the first two.
		SPFacebook.Friends = new List<FacebookUserInfo> { new FacebookUserInfo { id = "101" }, new FacebookUserInfo { id = "102" }, new FacebookUserInfo { id = "103" } };
		SPFacebook.LikedPages = new List<string>();
		SPFacebook.Scores = new Dictionary<string, FBScore>();
		// Posts is cleared so that Posts.Single below sees only this test's share.
		SPFacebook.Posts.Clear();
		return new Player().Open().Hub;
	}

	[Fact]
	public void FacebookShareInviteLikeAndFriends()
	{
		SystemaScript hub = FacebookHub();
		GameObject me = hub.gameObject;
		// On success the share logs a whole line "True" and records a post whose second element is
		// the link.
		Assert.Contains("True", Log(() => hub.FacebookShare(me, "http://game/", "Chess", "Play", "A game", "pic.png")));
		Assert.Equal("http://game/", SPFacebook.Posts.Single()[1]);
		Assert.Contains("app_request_complete", Log(() => hub.FacebookInvite(me, "Play chess with me")));
		Assert.Equal("Play chess with me", SPFacebook.AppRequests.Last());

		// The first like only opens the page URL. On regaining focus it logs "False", because the
		// page id is not yet in LikedPages; once it is added, liking logs "True".
		hub.FacebookLikePage(me);
		Assert.Contains(hub.customPlayerPrefs.likedUsPageUrl, Host.OpenedURLs);
		Assert.Contains("False", Log(() => Host.ApplicationFocus(true)));
		SPFacebook.LikedPages.Add(hub.customPlayerPrefs.likedUsPageId);
		Assert.Contains("True", Log(() => hub.FacebookLikePage(me)));

		// Signed in to Facebook while the game's server can't be reached: the loading ends.
		hub.FacebookLogin(me);
		// RunSeconds advances the loop so the login's server attempt can finish and clear
		// isLoading.
		Host.RunSeconds(0.5f);
		Assert.False(hub.networkScript.isLoading);

		hub.FacebookFriendsList(me, 2);
		Host.RunSeconds(0.1f);
		// testAvatars is private, so reflection reads it. Each avatar's name must equal the square
		// profile URL of the first two friends, in order.
		Texture2D[] avatars = (Texture2D[])typeof(SystemaScript).GetField("testAvatars", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hub);
		Assert.Equal(SPFacebook.Friends.Take(2).Select(f => f.GetProfileUrl(FacebookProfileImageSize.square)), avatars.Select(a => a.name));
	}

	[Fact]
	public void FacebookScores()
	{
		SystemaScript hub = FacebookHub();
		GameObject me = hub.gameObject;
		hub.FacebookShare(me, "", "", "", "", "");
		// Submitting 42 makes the next load report 42 and the app list show the user's id, name
		// and score joined by colons. After deletion the load reports 0.
		Assert.Contains("successo: True:true", Log(() => hub.FacebookSubmitPlayerScore(me, 42)));
		Assert.Contains("/***//***/42", Log(() => hub.FacebookLoadCurrentUserScore(me)));
		Assert.Contains("100:Ann:42", Log(() => hub.FacebookLoadScoreListForApp(me)));
		Assert.Contains("cancellato: True:true", Log(() => hub.FacebookDeletePlayerScore(me)));
		Assert.Contains("/***//***/0", Log(() => hub.FacebookLoadCurrentUserScore(me)));
	}

	[Fact]
	public void FacebookSignedOutFails()
	{
		SystemaScript hub = FacebookHub(false);
		GameObject me = hub.gameObject;
		// With no account, a share logs both the user-data and post failures and records no post.
		string[] log = Log(() => hub.FacebookShare(me, "http://game/", "", "", "", ""));
		Assert.Contains("Failed for reson: OnUserDataLoadFailed", log);
		Assert.Contains("Failed for reson: OnPostFailed", log);
		Assert.Empty(SPFacebook.Posts);
		Assert.Contains("Failed for reson: OnFriendDataLoadFailed", Log(() => hub.FacebookFriendsList(me, 2)));
		Assert.Contains("Failed for reson: OnSubmitScoreRequestComplete", Log(() => hub.FacebookSubmitPlayerScore(me, 1)));
		// Login without an account also ends with isLoading false.
		Assert.Contains("Failed for reson: OnUserDataLoadFailed", Log(() => hub.FacebookLogin(me)));
		Assert.False(hub.networkScript.isLoading);
	}

	[Fact]
	public void ChangeLanguageTranslatesAndSetsTheFont()
	{
		Player p = new Player().Open();
		// ChangeLanguage returns the font it applies, and the popup skin holds that same Font
		// object.
		Font latin = p.Hub.ChangeLanguage("it");
		Assert.Equal("Latin", latin.name);
		Assert.Same(latin, p.Popup.skin.font);
		Assert.Equal("Impostazioni", p.Hub.langScript.Translate("settings"));
		Assert.Equal("Japanese", p.Hub.ChangeLanguage("jp").name);
	}

	[Fact]
	public void LanguageFollowsTheSystem()
	{
		// An Italian system selects "it", while a French one, with no translation, falls back to
		// "en".
		Host.SystemLanguage = SystemLanguage.Italian;
		Assert.Equal("it", new Player().Open().Hub.langScript.lang);
		Host.SystemLanguage = SystemLanguage.French;
		LanguageController lang = new Player().Open().Hub.langScript;
		Assert.Equal("en", lang.lang);
		// A missing key translates to "" and logs a line ending with that key.
		string[] log = Log(() => Assert.Equal("", lang.Translate("nokey")));
		Assert.Contains(log, l => l.EndsWith("nokey"));
		// Polish and Estonian, with no file of their own, don't take Portuguese or Spanish.
		var all = (Dictionary<string, SimpleJSON.JSONNode>)typeof(LanguageController).GetField("allTranslation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lang);
		all["pt"] = all["es"] = all["it"];
		Host.SystemLanguage = SystemLanguage.Polish;
		Assert.Equal("en", lang.SetLanguage());
		Host.SystemLanguage = SystemLanguage.Estonian;
		Assert.Equal("en", lang.SetLanguage());
	}

	[Fact]
	public void PrefsCheckKeysAndBlankerKeepsTheLanguage()
	{
		Player p = new Player().Open();
		SystemPlayerPrefs pp = p.Hub.ppScript;
		// Without the extra flags, SetInt on an unknown key stores nothing and GetString returns
		// "!ERROR!". Each of the two calls logs the missing-key line, so there are two such lines.
		string[] log = Log(() => { pp.SetInt("nokey", 5); Assert.Equal("!ERROR!", pp.GetString("nokey")); });
		Assert.Equal(2, log.Count(l => l.EndsWith("Non esiste la chiave: nokey")));
		Assert.False(pp.HasKey("nokey"));
		// With both flags true, SetInt creates the key.
		pp.SetInt("nokey", 5, true, true);
		Assert.Equal(5, pp.GetInt("nokey"));
		pp.SetInt("money", 50);
		p.Hub.ChangeLanguage("it");
		// Blanker zeroes money and removes the created key, but the language stays "it".
		pp.Blanker();
		Assert.Equal(0, pp.GetInt("money"));
		Assert.False(pp.HasKey("nokey"));
		Assert.Equal("it", pp.GetString("language"));
	}

	[Fact]
	public void PrefsSurviveTheFrontEndsEnd()
	{
		Player p = new Player();
		// FrontEnd answers its commands in turn: the first sets money and clicks Guest, then
		// Settings, then English, which switches to Italian. When Open reads the prefs back, the
		// money, the language and the Italian login text have all survived.
		p.FrontEnd(() => { p.Hub.ppScript.SetInt("money", 7); return "click " + p.Control("Guest").Index; },
			() => "click " + p.Control("Settings").Index, () => "click " + p.Control("English").Index);
		p.Open();
		Assert.Equal(7, p.Hub.ppScript.GetInt("money"));
		Assert.Equal("it", p.Hub.langScript.lang);
		Assert.True(p.Shows("Accedi per giocare"), p.Screen);
	}
}
