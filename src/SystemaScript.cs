/*
 * Acts as a single persistent hub that loads configuration and preference tables from an added
 * CustomPlayerPrefs component, finds the service components on its children, and exposes thin
 * wrappers over them for language, web views, ads, in-app purchases, video recording and Facebook.
 * Awake must finish before any wrapper is called, since every wrapper dereferences a component
 * reference filled there. Results come back through the callback methods, which log, store product
 * data or start avatar downloads. The preference hashtables are shared by reference with
 * SystemPlayerPrefs through HashMaker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SystemaScript : MonoBehaviour
{
	#region VARIABILI PUBBLICHE

	public SystemaSettings settings;

	/// <summary>
	/// These four tables and the two achievement tables below are filled in Awake from
	/// CustomPlayerPrefs and then handed to SystemPlayerPrefs by reference.
	/// </summary>
	public Hashtable ppString;
	public Hashtable ppBool;
	public Hashtable ppInt;
	public Hashtable ppFloat;

	public Hashtable ppAchievements;
	public Hashtable ppAchievementsCount;

	[HideInInspector] public NetworkGalvalixBased networkScript;
	[HideInInspector] public NetworkGalvalixLogin loginScript;
	[HideInInspector] public SystemPlayerPrefs ppScript;
	[HideInInspector] public SystemGUI sysGui;
	[HideInInspector] public LanguageController langScript;
	[HideInInspector] public UniWebView[] web;
	[HideInInspector] public UnityAds videoAdsSettings;
	[HideInInspector] public UnityAdsTest videoAds;
	[HideInInspector] public UM_AdExample googleAds;
	[HideInInspector] public UM_BillingExample inapp;
	[HideInInspector] public SocialBehave social;
	[HideInInspector] public MobileNativeRateUs ratePopUp;
	[HideInInspector] public List<InAppProds> inappProds;
	[HideInInspector] public VideoRecording videoRec; 
	public CustomPlayerPrefs customPlayerPrefs; 
	public bool dontDestroy = true;

	#endregion

	#region VARIABILI PRIVATE

	// da gestire esternamente
	private Texture2D avatarTexture;
	private Texture2D[] testAvatars;

	#endregion

	#region FUNZIONI E PROCEDURE COMUNI

	void Awake()
	{
		// A new CustomPlayerPrefs is added on every Awake, replacing any inspector value of this
		// field, and the settings fields below are overwritten from it. Values typed into
		// SystemaSettings in the inspector therefore do not survive Awake.
		customPlayerPrefs = gameObject.AddComponent("CustomPlayerPrefs") as CustomPlayerPrefs;
		settings.idGameGALVALIX = customPlayerPrefs.idGameGALVALIX;
		settings.rateAppIDios = customPlayerPrefs.rateAppIDios;
		settings.rateAppIDand = customPlayerPrefs.rateAppIDand;
		settings.videoAdsAppIos = customPlayerPrefs.videoAdsAppIos;
		settings.videoAdsAppAnd = customPlayerPrefs.videoAdsAppAnd;
		settings.videoAdsIDios = customPlayerPrefs.videoAdsIDios;
		settings.videoAdsIDand = customPlayerPrefs.videoAdsIDand;
		settings.likedUsPageId = customPlayerPrefs.likedUsPageId;
		settings.likedUsPageUrl = customPlayerPrefs.likedUsPageUrl;
		
		ppString = customPlayerPrefs.prefStrings();
		ppBool = customPlayerPrefs.prefBools();
		ppFloat = customPlayerPrefs.prefFloats();
		ppInt = customPlayerPrefs.prefInts();
		ppAchievements = customPlayerPrefs.prefAchievements();
		ppAchievementsCount = customPlayerPrefs.prefAchievementsCounters();
		
		if (dontDestroy)
		{
			// The count includes this instance, so more than one means an earlier copy already
			// exists, for example after a scene reload. The copy is destroyed and returns before
			// looking up children, but the component add and settings copy above have already run
			// on it.
			if (FindObjectsOfType(typeof(SystemaScript)).Length > 1)
			{
				Destroy(gameObject);
				return;
			}
			else
			{
				DontDestroyOnLoad(gameObject);
			}
		}

		// Only the video ad components are null-checked below. The billing, recording, social,
		// network, login, prefs and language children, and the SystemGUI on this object, are used
		// without checks and must exist.
		web = GetComponentsInChildren<UniWebView>();
		videoAdsSettings = GetComponentInChildren<UnityAds>();
		videoAds = GetComponentInChildren<UnityAdsTest>();
		googleAds = GetComponentInChildren<UM_AdExample>();
		inapp = GetComponentInChildren<UM_BillingExample>();
		// Purchasing starts as soon as the billing child is found, before the network, login and
		// prefs scripts are looked up.
		inapp.StartIAP(gameObject);
		videoRec = GetComponentInChildren<VideoRecording> ();
		social = GetComponentInChildren<SocialBehave>();
		networkScript = GetComponentInChildren<NetworkGalvalixBased>();
		loginScript = GetComponentInChildren<NetworkGalvalixLogin>();
		ppScript = GetComponentInChildren<SystemPlayerPrefs>();
		langScript = GetComponentInChildren<LanguageController>();
		sysGui = GetComponent<SystemGUI>();

		// Must run after ppScript is found and the tables are loaded, and before the install check
		// below.
		HashMaker();

		// The network, login and prefs scripts all receive the same game id from settings.
		networkScript.game = settings.idGameGALVALIX;
		loginScript.game = settings.idGameGALVALIX;
		ppScript.game = settings.idGameGALVALIX;

		if(videoAdsSettings != null)
		{
			videoAdsSettings.gameIdForAndroid = settings.videoAdsAppAnd;
			videoAdsSettings.gameIdForIOS = settings.videoAdsAppIos;
		}
		if(videoAds != null)
		{
			videoAds.adsAndroid = settings.videoAdsIDand;
			videoAds.adsIos = settings.videoAdsIDios;
		}

		social.fbSettings.likedUsPageId = settings.likedUsPageId;
		social.fbSettings.likedUsPageUrl = settings.likedUsPageUrl;

		// Blanker runs only when the stored prefs lack an install key. Because HashMaker has
		// already run, ppScript holds the shared tables at that point.
		if(!ppScript.HasKey("install"))
		{
			ppScript.Blanker();
		}

	}


	/// <summary>
	/// Assignment copies references, not tables, so ppScript and this script read and write the
	/// same six Hashtable objects.
	/// </summary>
	void HashMaker()
	{
		ppScript.ppStrings = ppString;
		ppScript.ppBools = ppBool;
		ppScript.ppInts = ppInt;
		ppScript.ppFloats = ppFloat;
		ppScript.ppAchievements = ppAchievements;
		ppScript.ppAchievementsCounts = ppAchievementsCount;
	}


	public void GamAnal(GATypes type)
	{
		switch(type)
		{
		case GATypes.Systema:
			break;
		case GATypes.IAP:
			break;
		case GATypes.Voltumna:
			break;
		}
	}

	#endregion

	#region ESPOSTAZIONI LINGUA

	/// <summary>
	/// Switches the language first, so the returned font is the one for the new language.
	/// </summary>
	public Font ChangeLanguage(string newLang)
	{
		langScript.SetLanguage(newLang);
		return langScript.CurrentFont();
	}
	
	#endregion

	#region WEBVIEWS GUIS
	
	/// <summary>
	/// Only the first UniWebView found among the children is used. Opening and closing both target
	/// it.
	/// </summary>
	public void MoreGamesOpen()
	{
		web[0].Show();
	}
	
	public void MoreGamesClose()
	{
		web[0].Hide();
	}
	#endregion

	#region VIDEO ADDS BEHAVIOUR

	public void VideoAdsOpen(GameObject caller)
	{
		videoAds.ShowAds(caller);
	}

	#endregion

	#region GOOGLE ADDS VIZUALIZER

	public void GoogleAdsBannerShow(TextAnchor anchor, GADBannerSize size = GADBannerSize.BANNER)
	{
		googleAds.ShowBanner(anchor, size);
	}

	public void GoogleAdsBannerHide()
	{
		googleAds.HideBanner();
	}

	public void GoogleAdsInterstitial()
	{
		googleAds.ShowInterstitial();
	}

	#endregion

	#region PopUp RateMe

	public void RateAppPopUp()
	{
		// title, message, bottone ok, bottone dopo, bottone no
		ratePopUp = new MobileNativeRateUs("Like this game?","Please rate to support future updates!","OK","DOPO","NO");
		ratePopUp.SetAppleId(settings.rateAppIDios);
		ratePopUp.SetAndroidAppUrl(settings.rateAppIDand);
		ratePopUp.Start();
	}

	#endregion

	#region INAPP BEHAVIOUR

	public void InAppBuyProduct(string id, GameObject caller)
	{
		inapp.BuyProduct(id,caller);
	}

	public void InAppRestoreIosProducts()
	{
		inapp.IosRestorePurchases();
	}

	#endregion

	#region VIDEO RECORDING
	
	public void VideoRecordingStart(GameObject caller)
	{
		videoRec.VideoStart(caller);
	}
	
	public void VideoRecordingStop()
	{
		videoRec.VideoStop();
	}

	public void VideoRecordingSharePage()
	{
		videoRec.VideoShow();
	}
	#endregion

	#region FACEBOOK BEHAVIOUR

	public void FacebookLogin(GameObject caller)
	{
		// Raised before the request so the flag covers the whole login. FacebookFailure lowers it
		// again.
		networkScript.isLoading = true;
		social.FacebookLogin(caller);
	}

	public void FacebookShare(GameObject caller,string flink,string flinkname, string flinkcaption,string flinkdescription,string fpicture)
	{
		social.FacebookShare(caller,flink,flinkname,flinkcaption,flinkdescription,fpicture);
	}

	public void FacebookInvite(GameObject caller, string message)
	{
		social.FacebookInvite(caller, message);
	}

	public void FacebookLikePage(GameObject caller)
	{
		social.FacebookLikePage(caller);
	}

	public void FacebookFriendsList(GameObject caller,int num)
	{
		social.LoadFriendsInfo(caller,num);
	}

	public void FacebookLoadScoreListForApp(GameObject caller)
	{
		social.LoadAppScores(caller);
	}

	public void FacebookLoadCurrentUserScore(GameObject caller)
	{
		social.LoadScore(caller);
	}

	public void FacebookSubmitPlayerScore(GameObject caller, int score)
	{
		social.SubmitScore(caller, score);
	}

	public void FacebookDeletePlayerScore(GameObject caller)
	{
		social.DeletePlayerScores(caller);
	}

	#endregion
	
	#region FUNZIONI CALLBACK (Da settare negli script esterni)

	// chiamata in DOVE VUOI
	public void VideoAdsCallBack(string reward)
	{
		Debug.Log("Successful video ad thingy con reward: (questa stringa è ignorabile se hai solo un tipo di videoAD) "+reward);
	}

	public void InAppProductsReadyCallBack(bool success)
	{
		if(success)
		{
			List<UM_InAppProduct> productList = inapp.ProductResult();

			// Each successful connection refills the list, so it holds every product once. Fields
			// always come from AndroidTemplate, whatever the platform.
			inappProds.Clear();
			foreach(UM_InAppProduct prods in productList)
			{
				InAppProds nuovoProd = new InAppProds();
				nuovoProd.id = prods.id;

				// Only the text before the first '(' is kept as the title, so "Coins (My Game)"
				// becomes "Coins ", trailing space included. A title with no '(' is kept whole.
				string[] tit = prods.AndroidTemplate.title.Split('(');

				nuovoProd.title = tit[0];
				nuovoProd.description = prods.AndroidTemplate.description;
				nuovoProd.price = prods.AndroidTemplate.price;
				nuovoProd.consumable = prods.IsConsumable;

				inappProds.Add(nuovoProd);
			}
		}
	}

	/// <summary>
	/// VideoRecording sends this message by name to the GameObject passed to VideoRecordingStart,
	/// so it reaches this method only when that caller carries this script.
	/// </summary>
	public void VideoReplayUploadedCallBack()
	{
		Debug.Log("Video uploadato con successo! Rewarda il tipo!");
	}

	public void FacebookFailure(string reason)
	{
		Debug.Log("Failed for reson: "+reason);
		// Clears the loading flag FacebookLogin raised, as PopGUI does for its own failures.
		networkScript.isLoading = false;
	}

	public void FacebookLoginSuccess(string[] result)
	{
		// SetCurrentUser must come first, because both Login and the avatar URL read
		// loginScript.currentUser. The two coroutines then run side by side.
		loginScript.SetCurrentUser(result);
		StartCoroutine(loginScript.Login());

		StartCoroutine(PhotoShow(loginScript.currentUser.avatar));
	}

	public void FacebookPostedSuccess(bool ok)
	{
		Debug.Log(ok);
	}

	public void FacebookInviteSuccess(CEvent e)
	{
		Debug.Log(e.name);
	}

	public void FacebookLikedUsSuccess(bool ok)
	{
		Debug.Log(ok);
	}

	public void FacebookFriendsListSuccess(List<FacebookUserInfo> fbFriends)
	{

		int cnt=0;
		// The URL array is parallel to fbFriends: cnt advances once per friend, so friend i's
		// square profile URL lands at index i.
		string[] avatarsUrl = new string[fbFriends.Count];

		foreach(FacebookUserInfo friend in fbFriends)
		{
			Debug.Log(friend.GetProfileUrl(FacebookProfileImageSize.square));
			Debug.Log(friend.username);
			
			avatarsUrl[cnt] = friend.GetProfileUrl(FacebookProfileImageSize.square);
			cnt++;
		}
		
		StartCoroutine(PhotoShowArray(avatarsUrl));
	}
	
	public void FacebookAppScoreSuccess(Dictionary<string,FBScore> fbAllScore)
	{
		Debug.Log(fbAllScore);
		foreach(KeyValuePair<string,FBScore> pair in fbAllScore)
		{
			Debug.Log(pair.Key+":"+pair.Value.UserName+":"+pair.Value.value);
		}
	}

	public void FacebookUserScoreSuccess(int fbUserScore)
	{
		Debug.Log("/***//***/"+fbUserScore);
	}

	public void FacebookCurrentUserScoreSuccess(FB_APIResult result)
	{
		Debug.Log("successo: "+result.IsSucceeded+":"+result.responce);
	}

	public void FacebookCurrentUserScoreDeletedSuccess(FB_APIResult result)
	{
		Debug.Log("cancellato: "+result.IsSucceeded+":"+result.responce);
	}

	#endregion

	// funzioni probabilmente da slegare
	#region FUNZIONI PRIVATE (TEST CODE)
	
	IEnumerator PhotoShow (string url)
	{
		// Each call overwrites avatarTexture with the newest download.
		WWW www = new WWW(url);
		
		yield return www;
		
		avatarTexture = www.texture;
	}
	
	/// <summary>
	/// Each call replaces testAvatars with a new array of the same length as urls. Downloads run
	/// one at a time, and a slot whose texture comes back null stays null.
	/// </summary>
	IEnumerator PhotoShowArray (string[] urls)
	{
		testAvatars = new Texture2D[urls.Length];
		WWW www = null;
		
		for(int i=0; i<urls.Length; i++)
		{
			www = new WWW(urls[i]);
			
			yield return www;
			if(www.texture != null)
			{
				testAvatars[i] = www.texture;
			}
		}
	}
	
	#endregion

	#region DEFINIZIONE TIPI

	// parametri di setup per attivare le varie features
	[Serializable]
	public class SystemaSettings
	{
		/// <summary>
		/// Inspector defaults only. Awake overwrites every field here with the CustomPlayerPrefs
		/// values.
		/// </summary>
		public int idGameGALVALIX;
		public string rateAppIDios = "APPLE_APP_ID";
		public string rateAppIDand = "market://";
		public string videoAdsAppIos = "UNITY_ADS_GAME_ID";
		public string videoAdsAppAnd = "UNITY_ADS_GAME_ID";
		public string videoAdsIDios = "UNITY_ADS_ZONE_ID";
		public string videoAdsIDand = "UNITY_ADS_ZONE_ID";
		public string likedUsPageId = "FACEBOOK_PAGE_ID";
		public string likedUsPageUrl = "https://www.facebook.com/ExampleGamesPage";
	}

	/// <summary>
	/// One entry per store product, filled in InAppProductsReadyCallBack from the product's Android
	/// template fields.
	/// </summary>
	[Serializable]
	public class InAppProds
	{
		public string id;
		public string title;
		public string description;
		public string price;
		public bool consumable;
	}

	[Serializable]
	public enum GATypes
	{
		Systema,
		IAP,
		Voltumna
	}

	#endregion
}
