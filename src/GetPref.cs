/*
 * Loads saved preference values from the shared ppScript store into fields of the sibling GUIChess
 * component, so the GUI shows what was last saved. Start must run before GetPP, because it caches
 * GUIChess and its sysMain. GetPP then reads status, network, army, statistics, audio and AI
 * values in one pass.
 */
using UnityEngine;

public class GetPref : MonoBehaviour {

	private GUIChess g;
	private SystemaScript sys;

	void Start() {
		g = GetComponent<GUIChess>();
		sys = g.sysMain;
	}

	public  void GetPP () {
		g.playerStatus= sys.ppScript.GetString("player_status");
		g.msgSendTo = sys.ppScript.GetString("msgSendTo");

		g.networkID = sys.ppScript.GetString ("networkID");
		g.networkFrom = sys.ppScript.GetString("networkFrom");
		g.networkTo = sys.ppScript.GetString("networkTo");
		g.networkTitle = sys.ppScript.GetString("networkTitle");

		ChkArmyUnlocked();
		RefreshStat();

		g.boolMusic	= sys.ppScript.GetBool("music");
		g.boolSound	= sys.ppScript.GetBool("sound");
		g.noAds = sys.ppScript.GetBool("noads");
		g.likedUs = sys.ppScript.GetBool("likedus");
		g.mSliderValue = sys.ppScript.GetInt("aiStrength");

		g.achievement = sys.ppScript.GetBool("achievement");
		g.numeroUccisioni = sys.ppScript.GetInt("numero_uccisioni");
	}

	public void ChkArmyUnlocked () {
		// The stored army string is split on '.', so "1.0.0" becomes three entries. The array is
		// rebuilt on each call, so its length always follows the stored string.
		string[] splitted = sys.ppScript.GetString("armyUnlocked").Split('.');
		g.ArmyUnlockedSplit = new string[splitted.Length];
		for(int i=0;i<splitted.Length;i++){
			g.ArmyUnlockedSplit[i] = splitted[i];
		}
	}

	public void RefreshStat () {
		// Each statistic is written as text into a fixed slot of statInfo2, so that array must
		// already hold at least twelve entries. Slot 10 is the only float.
		g.statInfo2[0] = sys.ppScript.GetInt("win").ToString();
		g.statInfo2[1] = sys.ppScript.GetInt("lose").ToString();
		g.statInfo2[2] = sys.ppScript.GetInt("pate").ToString();
		g.statInfo2[3] = sys.ppScript.GetInt("killedPieces").ToString();
		g.statInfo2[4] = sys.ppScript.GetInt("killedPawn").ToString();
		g.statInfo2[5] = sys.ppScript.GetInt("killedBishop").ToString();
		g.statInfo2[6] = sys.ppScript.GetInt("killedKnight").ToString();
		g.statInfo2[7] = sys.ppScript.GetInt("killedRook").ToString();
		g.statInfo2[8] = sys.ppScript.GetInt("killedQueen").ToString();
		g.statInfo2[9] = sys.ppScript.GetInt("totMoves").ToString();
		g.statInfo2[10] = sys.ppScript.GetFloat("timeInGame").ToString();
		g.statInfo2[11] = sys.ppScript.GetInt("money").ToString();
	}
}
