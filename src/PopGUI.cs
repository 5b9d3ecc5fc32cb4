/*
 * Opens localized popups for the chess GUI and acts on the buttons pressed in them. Set picks the
 * message and button labels for a popup code and passes them to sysGui.OpenPopup. When a choice
 * needs handling, it also passes this GameObject and a callback name. PopupCallback receives that
 * name and saves preferences through setPref, switches GUI state or restarts an allAndMore
 * coroutine. Start caches GUIChess, its boardInit and sysMain, so it must run before any of these
 * methods.
 */
using UnityEngine;

public class PopGUI : MonoBehaviour {

	private SystemaScript sysMain;
	private BoardInit init;
	private GUIChess g;

	void Start () {
		g = GetComponent<GUIChess>();
		init = g.boardInit;
		sysMain = g.sysMain;
	}

	// ticket
	[HideInInspector]
	public GUIContent msg2Show;
	[HideInInspector]
	public GUIContent ok2Show;
	[HideInInspector]
	public GUIContent no2Show;

	/// <summary>
	/// The three GUIContent fields are reused for every popup. The pop.empty and default cases
	/// never set msg2Show, so they show whatever text the caller or an earlier popup left there.
	/// </summary>
	public  void Set (int p) {
		switch(p)
		{
		case GUIChess.pop.welcome:
			msg2Show.text = sysMain.langScript.Translate("welcome");
			ok2Show.text = sysMain.langScript.Translate("ok");
			// Single-button informational popups pass no target object and an empty callback name.
			// Only popups given gameObject name a case handled in PopupCallback.
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		case GUIChess.pop.notDisponible:// not available
			msg2Show.text = sysMain.langScript.Translate("notAvailable");
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		case GUIChess.pop.noConnection:// no connection
			msg2Show.text = sysMain.langScript.Translate("noconnection");
			no2Show.text = sysMain.langScript.Translate("no");
			ok2Show.text = sysMain.langScript.Translate("retry");
			// The "retry" label goes in the ok2Show slot passed as the third argument, and "no"
			// goes in the last slot, matching the other two-button popups.
			sysMain.sysGui.OpenPopup(msg2Show,null,ok2Show,gameObject,"retry",no2Show);
			break;
		case GUIChess.pop.challenged:// challenging, waiting for the answer
			msg2Show.text = sysMain.langScript.Translate("challenging") + g.myEnemyName + sysMain.langScript.Translate("waitAnswer");
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,gameObject,"comeback", ok2Show);
			break;
		case GUIChess.pop.loginWrong://login wrong
			msg2Show.text = sysMain.langScript.Translate("loginwrong");
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null, gameObject, "login", ok2Show);
			break;
		case GUIChess.pop.surrender:// exit
			msg2Show.text = sysMain.langScript.Translate("sureLeaving");
			ok2Show.text = sysMain.langScript.Translate("ok");
			no2Show.text = sysMain.langScript.Translate("no");
			sysMain.sysGui.OpenPopup(msg2Show,null,ok2Show,gameObject, "surrender", no2Show);
			break;
		case GUIChess.pop.backToMenu:// back to menu
			msg2Show.text = sysMain.langScript.Translate("sendBackToMenu");
			ok2Show.text = sysMain.langScript.Translate("ok");
			no2Show.text = sysMain.langScript.Translate("no");
			sysMain.sysGui.OpenPopup(msg2Show,null,ok2Show,gameObject, "backtomenu", no2Show);
			break;
		case GUIChess.pop.invalidMail://wrong mail
			msg2Show.text = sysMain.langScript.Translate("validMail");
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		case GUIChess.pop.buyArmy://buy army
			msg2Show.text = sysMain.langScript.Translate("buyArmy");
			ok2Show.text = sysMain.langScript.Translate("ok");
			no2Show.text = sysMain.langScript.Translate("no");
			sysMain.sysGui.OpenPopup(msg2Show,null,ok2Show,gameObject,"armyBuyed", no2Show);
			break;
		case GUIChess.pop.sendMsg:// back to menu
			msg2Show.text = sysMain.langScript.Translate("moveSendBackToMenu");
			ok2Show.text = sysMain.langScript.Translate("ok");
			no2Show.text = sysMain.langScript.Translate("no");
			sysMain.sysGui.OpenPopup(msg2Show,null,ok2Show,gameObject,"comeback", no2Show);
			break;
		case GUIChess.pop.emailSended://password sent
			msg2Show.text = sysMain.langScript.Translate("passwordSent");
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		case GUIChess.pop.waitAnswer:// wait answer from popup
			msg2Show.text = sysMain.langScript.Translate("waitAnswerFrom");
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		case GUIChess.pop.accountGuest:// account guest
			msg2Show.text = sysMain.langScript.Translate("accountguest");
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		case GUIChess.pop.statMatch:// popup on the go to say sometihing to user
			// This text comes straight from boardInit.message2show without translation, so it has
			// to be set before Set is called.
			msg2Show.text = init.message2show;
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		case GUIChess.pop.empty:// its your turn
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		case GUIChess.pop.makeFirstMove:// make your first move, you're black
			msg2Show.text = sysMain.langScript.Translate("makefirstmove");
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show );
			break;
		case GUIChess.pop.noConnection2:// no connnection - in game popup
			msg2Show.text = sysMain.langScript.Translate("noconnection");
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		default:
			ok2Show.text = sysMain.langScript.Translate("ok");
			sysMain.sysGui.OpenPopup(msg2Show,null,null,null,string.Empty, ok2Show);
			break;
		}
	}
	
	public void PopupCallback(string cb)
	{
		switch (cb)
		{
		case "retry":
			// Reruns allAndMore with the code stored in lastIntCoroutine, repeating the last
			// requested step.
			StartCoroutine(g.allAndMore.Set(g.lastIntCoroutine)); 
			break;
		case "surrender":
			// During a challenge, surrender is sent through allAndMore step 11 with statusMsg "3".
			// Otherwise player_status is cleared with SetPP(3), and the menu switches to play30
			// for guests or challenge1 for accounts.
			if(g.challenge){
				g.statusMsg = "3";
				StartCoroutine(g.allAndMore.Set(11));
				g.timerCheckMsg = 1000;
			}else{
				g.setPref.SetPP(3);
				if(g.guestBool){g.SwitchStatM(GUIChess.s.play30);}else{g.SwitchStatM(GUIChess.s.challenge1); g.timerCheckMsg = 1000;}
			}
			break;
		case "backtomenu":
			if(!g.challenge){// not challenging anyone
				// SetPP(5) writes boardInit.memStatusString back to player_status. If the match is
				// finito, SetPP(3) then clears it. Because SetPP reloads through GetPP, the GUI
				// sees each write.
				g.setPref.SetPP(5);
				if(g.guestBool){
					g.SwitchStatM(GUIChess.s.play30);
					if(init.finito){	g.setPref.SetPP(3);	}
				}else{
					g.SwitchStatM(GUIChess.s.challenge1);
					if(init.finito){	g.setPref.SetPP(3);	}
					g.timerCheckMsg = 1000;
				}
			} else if(g.challenge) {
				// challenging someone or answering
				g.setPref.SetPP(6);
				// Inside a challenge, SetPP(6) first stores the network fields from boardInit, and
				// then step 11 runs.
				StartCoroutine(g.allAndMore.Set(11));
				g.timerCheckMsg = 1000;
			}
			break;
		case "comeback":
			// SetPP(4) empties msgSendTo and every network field before returning to challenge1.
			g.setPref.SetPP(4);
			g.SwitchStatM(GUIChess.s.challenge1);
			g.timerCheckMsg = 1000;
			break;
		case "armyBuyed":
			
			// When AppPurchase returns false, the in-game no-connection popup opens instead of
			// checking the purchase for indexSpecies.
			if(g.chessPur.AppPurchase()){
				g.chessPur.CheckInappPurchase(g.indexSpecies);
			}else{
				Set(GUIChess.pop.noConnection2);
			}
			
			break;
		case "login":
			g.SwitchStatM(GUIChess.s.login0);
			break;
		default:
			g.timerCheckMsg = 1000;
			break;
		}
	}
	
	////////////////////////////////////////////////Facebook
	public  void FacebookLoginSuccess(string[] result)
	{
		Debug.Log("PD Facebook callback");
		// Stores the returned user data, then runs allAndMore step 12.
		sysMain.loginScript.SetCurrentUser (result);
		StartCoroutine( g.allAndMore.Set(12) );
	}
	public  void FacebookFailure(string reason)
	{
		Debug.Log("FB callback fail");
		// Clears isLoading so the network script is no longer marked as loading after the failed
		// login.
		sysMain.networkScript.isLoading = false;
	}
}
