using System.Collections;
using UnityEngine;

public class CustomPlayerPrefs : MonoBehaviour{
	public int idGameGALVALIX = 5;//id gioco
	public string rateAppIDios = "YOUR_IOS_APP_ID";//app Id di itunes
	public string rateAppIDand = "market://details?id=com.example.chessgame";	//id sul google play
	public string videoAdsAppIos = "YOUR_VIDEO_ADS_APP_ID";		//id dell'app nel video ads di unity
	public string videoAdsAppAnd = "YOUR_VIDEO_ADS_APP_ID";		//id dell'app nel video ads di unity
	public string videoAdsIDios = "YOUR_VIDEO_ADS_GAME_ID";	//Game ID nel video
	public string videoAdsIDand = "YOUR_VIDEO_ADS_GAME_ID";	//Game ID nel video
	public string likedUsPageId = "YOUR_FACEBOOK_PAGE_ID";	//id della pagina facebook
	public string likedUsPageUrl = "https://social.example/chessgame";	//url della pagina facebook
	//==========	methods	==========
	public Hashtable prefStrings(){//variabili testo
		Hashtable pStrings = new Hashtable();
		pStrings.Add("player_status", string.Empty);//keyPS[0]
		pStrings.Add("multi_status", string.Empty);//keyPS[1]
		pStrings.Add("msgSendTo", string.Empty);//keyPS[2]
		pStrings.Add("statusMsg", "1");//keyPS[3]
		pStrings.Add("networkID", string.Empty);//keyPS[4]
		pStrings.Add("networkFrom", string.Empty);//keyPS[5]
		pStrings.Add("networkTo", string.Empty);//keyPS[6]
		pStrings.Add("networkTitle", string.Empty);//keyPS[7]
		// Ten dot-separated army flags: 0 means locked, 1 learned, 2 unlocked. The first army
		// starts usable.
		pStrings.Add("armyUnlocked", "1.0.0.0.0.0.0.0.0.0");//keyPS[8]		//id armate utilizzabili con il relativo check learned [1] o unlocked = 2
		return pStrings;
	}
	public Hashtable prefInts(){//variabili numeri
		Hashtable pInts = new Hashtable();
		pInts.Add("money", 0);//keyPI[0]		//moneta
		pInts.Add("win", 0);//keyPI[1]
		pInts.Add("lose", 0);//keyPI[2]
		pInts.Add("pate", 0);//keyPI[3]
		pInts.Add("totMoves", 0);//keyPI[4]
		pInts.Add("killedPieces", 0);//keyPI[5]
		pInts.Add("killedPawn", 0);//keyPI[6]
		pInts.Add("killedBishop", 0);//keyPI[7]
		pInts.Add("killedKnight", 0);//keyPI[8]
		pInts.Add("killedRook", 0);//keyPI[9]
		pInts.Add("killedQueen", 0);//keyPI[10]
		// Unlike the other counters, AI strength defaults to 1.
		pInts.Add("aiStrength", 1);//keyPI[11]
		return pInts;
	}
	public Hashtable prefBools(){//variabili bool sì/no
		Hashtable pBools = new Hashtable();
		pBools.Add("music", true);
		pBools.Add("sound", true);
		pBools.Add("noads", false);
		pBools.Add("likedus", false);
		pBools.Add("storepass", false);
		return pBools;
	}
	public Hashtable prefFloats(){//variabili float
		Hashtable pFloats = new Hashtable();
		// The boxed value is an int 0, not a float, so reading it back with a float cast throws.
		pFloats.Add("timeInGame", 0);//keyPF[0]
		return pFloats;
	}
	public Hashtable prefAchievements(){//variabili bool
		Hashtable pAchiev = new Hashtable();
		pAchiev.Add("achievement", false);
		return pAchiev;
	}
	/// <summary>
	/// The kill count for achievements is kept apart from killedPieces and must be updated
	/// separately.
	/// </summary>
	public Hashtable prefAchievementsCounters(){//variabili contatori degli achievement (per le uccisioni non le prendo dalle normali!!)
		Hashtable pAchievCount = new Hashtable();
		pAchievCount.Add("numero_uccisioni", 0);
		return pAchievCount;
	}
}
