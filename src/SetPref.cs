using UnityEngine;
/// <summary>
/// This the managment of the preferences
/// </summary>
public class SetPref : MonoBehaviour {

	private GUIChess g;
	private SystemaScript s;

	void Start () {
		g = GetComponent<GUIChess>();
		s = g.sysMain;
	}
	
	////////////////////////////////////////////////////////////////// Set preferences from menu
	/// <summary>
	/// Saves a group of preferences and reloads them.
	/// </summary>
	/// <param name='group'>
	/// The group of preferences to save.
	/// </param>
	public void SetPP (int group) {
		switch(group)
		{
		case 2:		//2 are settings -> sound music and ai strength
			s.ppScript.SetBool("music", g.boolMusic);
			s.ppScript.SetBool("sound", g.boolSound);
			// The slider value is rounded up before storing, so 2.1 is saved as 3.
			s.ppScript.SetInt("aiStrength", Mathf.CeilToInt(g.mSliderValue), true);
			break;
			
		case 3:
			// The trailing true argument appears on the last write of each group.
			s.ppScript.SetString("player_status", string.Empty, true);
			break;
			
		case 4:
			s.ppScript.SetString("msgSendTo", string.Empty);
			s.ppScript.SetString("networkID", string.Empty);
			s.ppScript.SetString("networkFrom", string.Empty);
			s.ppScript.SetString("networkTo", string.Empty);
			s.ppScript.SetString("networkTitle", string.Empty, true);
			break;
			
		case 5:// refuse the challenge
			// Restores the status that was kept in memStatusString.
			s.ppScript.SetString("player_status", g.boardInit.memStatusString, true);
			break;
			
		case 6:
			// msgSendTo takes memStatusString, the same value group 5 writes to player_status.
			s.ppScript.SetString("msgSendTo", g.boardInit.memStatusString);
			s.ppScript.SetString("networkID", g.boardInit.networkID);
			s.ppScript.SetString("networkFrom",  g.boardInit.networkFrom);
			s.ppScript.SetString("networkTo",  g.boardInit.networkTo);
			s.ppScript.SetString("networkTitle",  g.boardInit.networkTitle, true);
			break;

		case 7:
			// Marks the army at indexSpecies as unlocked, then joins with dots, the same separator
			// ChkArmyUnlocked splits on; "0.1.0" becomes "0.1.1" for index 2.
			g.ArmyUnlockedSplit[g.indexSpecies] = "1";
			s.ppScript.SetString("armyUnlocked", string.Join(".",g.ArmyUnlockedSplit), true);
			break;

		case 8:
			// int.Parse needs plain integer text in these slots, as RefreshStat writes.
			s.ppScript.SetInt("win", int.Parse(g.statInfo2[0]));
			s.ppScript.SetInt("lose", int.Parse(g.statInfo2[1]));
			s.ppScript.SetInt("pate", int.Parse(g.statInfo2[2]), true);
			break;
		}
		// Reloads every preference, even for numbers that match no case.
		g.getPref.GetPP();
	}
}
