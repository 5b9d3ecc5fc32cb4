/*
 * Runs one server round-trip for the chess menus, picked by the integer passed to Set: login,
 * random opponent, challenge list refresh, sending a challenge, friend search and list, username
 * change, password reminder, message delete, friend add, reply to a game and re-login. Each call
 * first waits a tenth of a second and checks the connection through the network component on the
 * zSystem object; when offline it shows a no-connection popup instead. Inputs come from the
 * GUIChess component and results are copied back into it, and every path ends by clearing the
 * network loading flag and resetting the message status to "1".
 */
using UnityEngine;
using System.Collections;

public class AllAndMore : MonoBehaviour {
	//Refferimenti
	private GUIChess g; 
	private SystemaScript sys;
	private BoardInit init;
	private SetPref setPref;
	private GetPref getPref;
	private SwitchAspect switchAsp;
	
	//Variabili
	private bool deleteOldMsg;

	//Pragma
	void Awake () {
		g = GetComponent<GUIChess>();
		init = GetComponent<BoardInit>();
		// The scene must hold an object named zSystem; otherwise this lookup throws and the three
		// fields assigned after it stay unset.
		sys = GameObject.Find("zSystem").GetComponent<SystemaScript>();
		setPref = GetComponent<SetPref>();
		getPref = GetComponent<GetPref>();
		switchAsp = GetComponent<SwitchAspect>();
	}
	
	//Coroutines
	public IEnumerator Set(int situa) {
		//Yield
		yield return new WaitForSeconds(0.1f);
		
		//Connection
		yield return StartCoroutine(sys.networkScript.CheckConnection());
		
		if (sys.networkScript.isConnected) {
			// Only a log entry: a pending outgoing message does not stop the requested step from
			// running.
			if (g.msgSendTo != string.Empty) {
				UnityEngine.Debug.LogWarning("VER 1.1 : Messaggio in attesa di invio");
			}
			
			//Settings
			g.lastIntCoroutine = situa;
			
			#region set 0
			//================================= Creates or gets the user ===========================================
			if (situa == 0) {
				yield return StartCoroutine(sys.loginScript.Login());
				
				// The login result is read from loginScript's fields after the coroutine has
				// finished; an empty username sends the player to the nickname screen before the
				// challenge screen.
				if (sys.loginScript.login_ok) {
					g.myID = sys.loginScript.login_user;
					g.changeUsername = sys.loginScript.currentUser.username;
					g.guestBool = false;
					
					if (g.changeUsername == string.Empty) {
						g.SwitchStatM(GUIChess.s.chooseYourNick11);
					} else {
						g.SwitchStatM(GUIChess.s.challenge1);
					}
				} else {
					// On a failed login only the popup is shown; the GUI's ID, username and guest
					// fields keep their previous values.
					g.popGUI.Set(GUIChess.pop.loginWrong);
				}
			}
			#endregion
			#region set 1
			//================================= Get a List of aviable friends =======================================
			else if (situa == 1) {
				// Index 0 is copied as the enemy ID and index 1 as the enemy name, so the random
				// friend becomes the opponent that situa 4 later sends a challenge to.
				yield return StartCoroutine(sys.networkScript.FriendsRandom());
				g.friendRandom[0] = sys.networkScript.friendRandom[0];
				g.friendRandom[1] = sys.networkScript.friendRandom[1];
				g.myEnemyID = g.friendRandom[0];
				g.myEnemyName = g.friendRandom[1];
			}
			#endregion
			#region VM 1.1 set 2 and set 3
			//================================= Del old messages | READ MESSAGES | RATIO ===========================
			else if (situa == 3) {
				//refresh della win e della lose
				getPref.RefreshStat();
				// compl is false from here until the counters and the scroll height below are
				// complete.
				g.compl = false;
				
				//ELIMINIAMO i messaggi vecchi
				if (!deleteOldMsg) {
					// deleteOldMsg starts false and nothing here resets it, so the old-message
					// purge runs only on the first refresh in this component's lifetime; later
					// refreshes go straight to reading.
					deleteOldMsg = true;
					yield return StartCoroutine(sys.networkScript.ReadMessages("1", 10));
					
					// Length / 10 is used as the row count, treating each message row as ten
					// fields; slots for received rows come first, then sent rows, e.g. 3 received
					// and 2 sent give five slots with sent rows starting at index 3.
					string[] msgOld = new string[(sys.networkScript.msgTo.Length / 10) + (sys.networkScript.msgFrom.Length / 10)];
					
					int i = 0;
					while (i < sys.networkScript.msgTo.Length / 10) {
						// Titles are split on underscores and part 3 holds the read marker, so
						// every title must have at least four parts.
						string[] stsTo = (sys.networkScript.msgTo[i, 1]).Split('_');
						
						// Slots for messages not yet marked LETTO stay null and join as empty
						// strings.
						if (stsTo[3] == "LETTO") {
							msgOld[i] = sys.networkScript.msgTo[i, 0];
						}
						i++;
					}
					i = 0;
					while (i < sys.networkScript.msgFrom.Length / 10) {
						string[] stsFrom = (sys.networkScript.msgFrom[i, 1]).Split('_');
						
						
						if (stsFrom[3] == "LETTO") {
							msgOld[i + sys.networkScript.msgTo.Length / 10] = sys.networkScript.msgFrom[i, 0];
						}
						
						i++;
					}
					
					string newBulk = string.Join(",", msgOld);
					
					// When no row was marked LETTO the joined text is only commas, e.g. ",,,," for
					// five slots; trimming leaves nothing and no delete request is sent.
					if (newBulk.Trim(',').Length > 0) {
						yield return StartCoroutine(sys.networkScript.DeleteBulkMessages(newBulk));
					}
					
				}
				
				//READ MESSAGES
				yield return StartCoroutine(sys.networkScript.ReadMessages("1", 0));
				// All six counters restart at zero because the loops below rebuild them from the
				// full message list on every refresh.
				g.countWin = g.countPate = g.countLose = g.countMyTurn = g.countTheirTurn = g.countInProgress = 0;
				
				
				//First Haul
				int ii = 0;
				while (ii < sys.networkScript.msgTo.Length / 10) {
					// Part 2 is the game status and part 3 the read marker, the same layout that
					// situa 4 and situa 11 build.
					string[] tempTitleTo = (sys.networkScript.msgTo[ii, 1]).Split('_');
					// Status "1" counts as an open challenge in countMyTurn. "2", "3" and "4" count as
					// loss, win and draw.
					if (tempTitleTo[2] == "1") {
						g.countMyTurn++;
					} else if (tempTitleTo[3] != "LETTO") {
						if (tempTitleTo[2] == "2") {
							g.countLose++;
							g.statInfo2[1] = (int.Parse(g.statInfo2[1]) + 1).ToString();
						} else if (tempTitleTo[2] == "3") {
							g.countWin++;
							g.statInfo2[0] = (int.Parse(g.statInfo2[0]) + 1).ToString();
						} else if (tempTitleTo[2] == "4") {
							g.countPate++;
							g.statInfo2[2] = (int.Parse(g.statInfo2[2]) + 1).ToString();
						}
						// Example: VUOTO_x_3_NULLO is sent back as VUOTO_x_3_LETTO.
						string newTitle = tempTitleTo[0] + "_" + tempTitleTo[1]+  "_" + tempTitleTo[2] + "_LETTO";
						// A null sixth field is replaced by an empty string before it is passed
						// back in UpdateMessage.
						if (string.IsNullOrEmpty(sys.networkScript.msgTo[ii, 5])) {
							sys.networkScript.msgTo[ii, 5] = string.Empty;
						}
						// Each rewrite waits for its own request, so the updates go out one after
						// another.
						yield return StartCoroutine(sys.networkScript.UpdateMessage(sys.networkScript.msgTo[ii, 0], sys.networkScript.msgTo[ii, 4], sys.networkScript.msgTo[ii, 3], sys.networkScript.msgTo[ii, 5], newTitle, "1"));
						
					} else if (tempTitleTo[3] == "LETTO") {
						if (tempTitleTo[2] == "2") {
							g.countLose += 1;
						} else if (tempTitleTo[2] == "3") {
							g.countWin += 1;
						} else if (tempTitleTo[2] == "4") {
							g.countPate += 1;
						}
					} else {
						UnityEngine.Debug.LogError("Qui c'è un problema nella creazione del messaggio");
					}
					ii++;
				}
				
				//Second Haul
				int u = 0;
				while (u < sys.networkScript.msgFrom.Length / 10) {
					string[] tempTitleFrom = (sys.networkScript.msgFrom[u, 1]).Split('_');
					// Sent messages have no read-marker handling and no statInfo2 update: only
					// their status is counted, with "1" meaning the opponent's turn.
					if (tempTitleFrom[2] == "1") {
						g.countTheirTurn++;
					} else if (tempTitleFrom[2] == "2") {
						g.countLose += 1;
					} else if (tempTitleFrom[2] == "3") {
						g.countWin += 1;
					} else if (tempTitleFrom[2] == "4") {
						g.countPate += 1;
					}
					u++;
				}
				setPref.SetPP(8);
				
				// Example: 2 games on my turn and 1 on theirs give countInProgress 3; with 4
				// finished results the list gets 7 answer-button heights plus the fixed rows and
				// ten margins.
				g.countInProgress = g.countMyTurn + g.countTheirTurn;
				g.compl = true;
				g.scrollRectCh.height = g.chButton.height + g.chButtonPlay.height + g.chLabelComplete.height + g.chLabelAnswer.height
					+ g.chButtonAnswer.height * (g.countInProgress + g.countLose + g.countWin + g.countPate) + switchAsp.mainMarginH * 10;
				
			}
			#endregion
			#region VM 5 set 4
			//================================= Send challenge | Set game ===========================================
			else if (situa == 4) {
				// The title is VUOTO, then the player's ID with :B: and the army letter, status 1
				// and NULLO; e.g. ID 42 with army letter L gives VUOTO_42:B:L_1_NULLO.
				string selArmy = g.IntToLetter(g.indexSpecies);
				
				yield return StartCoroutine(sys.networkScript.CreateMessage(g.myEnemyID,
				                                                    string.Empty,
				                                                    "VUOTO_" + g.myID + ":B:" + selArmy + "_1_NULLO",
				                                                    "1"
				                                                    ));
				
			}
			#endregion
			#region VM 2 set 5
			//================================= Search Friend =========================================================
			else if (situa == 5) {
				yield return StartCoroutine(sys.networkScript.FriendsSuggest(g.findFriend));
				// The height adds one entry height per three suggestions, so 7 suggestions add
				// 7/3, about 2.33 entry heights.
				g.scrollRectChSelect.height = g.rectSuggestF.height * (sys.networkScript.friendsSuggest).Length / 3f + g.chSTBox.height
					+ g.chSTButton.height + g.rectMyFriend.height + g.chSTButtonBack.height + switchAsp.mainMarginH * 15;
			}
			#endregion
			#region VM 4 set 6
			//================================= Change username =======================================================
			else if (situa == 6) {
				yield return StartCoroutine(sys.loginScript.AjaxChangeUsername(g.changeUsername));
				setPref.SetPP(1);
			}
			#endregion
			#region VM 3 set 7 and set 8
			//================================= List of friends =========================================================
			else if (situa == 7) {
				yield return StartCoroutine(sys.networkScript.FriendsList());
				// Here the list adds one entry height per four friends, e.g. 10 friends add 2.5
				// entry heights.
				g.scrollRectFrList.height = g.boxNickName.height + g.chSTButtonBack.height + g.rectSuggestF.height * sys.networkScript.friendsList.Length / 4f + switchAsp.mainMarginH * 15;
			}
			#endregion
			#region set 8
			//================================= Reset Password ===========================================
			else if (situa == 8) {
				yield return StartCoroutine(sys.loginScript.RemindPassword(g.changePassword));
			#endregion
			}
			#region VM 1.1 set 9
			//================================= Delete Message ========================================
			else if (situa == 9) {
				yield return StartCoroutine(sys.networkScript.DeleteMessage(g.idMsg));
				setPref.SetPP(4);
			} 
			#endregion
			#region VM2 set 10
			//================================= Add friend ============================================
			else if (situa == 10) {
				yield return StartCoroutine(sys.networkScript.FriendAdd (g.myEnemyID, "inApp", "1"));
			}
			#endregion
			#region VM 1.1 set 11
			//================================= Reply Message Win/Draw/Lose ==========================================
			else if (situa == 11) {
				//Quando effettuiamo il primo lancio di un messaggio Dobbiamo essere certi che:
				// - il messaggio viene reinviato correttamente e possa raggiungere il suo enemy
				// sapendo che il nostro ID non può essere un "VUOTO"
				if (init.firstmove) { //siamo sicuri che è il primo lancio e quindi:
					// il boolean su firstmove ci viene passato dalla funzione che
					// verifica il messaggio a cui stiamo rispondendo
					
					//possiamo creare un messaggio evitando nuches rompicapi
					yield return StartCoroutine(sys.networkScript.CreateMessage(init.networkOponent,
					                                                    init.memStatusString,
					                                                    g.myID + ":W:" + init.whiteArmy.Substring(1, 1) + "_VUOTO_1_NULLO",
					                                                    "1"));
				} else {//siamo sicuri che non è il primo lancio ma il messaggio si distingue:
					// In vista di modifiche future dobbiamo evitare che il vecchio title possa cambiare
					// almeno come inizio
					string[] tempNetworkTitle = init.networkTitle.Split('_');
					if (tempNetworkTitle[3] != "LETTO") {
						// Example: a stored VUOTO_x_1_NULLO with statusMsg 3 is sent as
						// VUOTO_x_3_NULLO; the title is rebuilt from parts 0 to 3 only, so
						// anything after a fourth underscore is dropped.
						tempNetworkTitle[2] = g.statusMsg;
					}
					else {
						UnityEngine.Debug.LogError("Attenzioe hai creato una singolarità aprimi prima di creare dannia al DB");
					}
					// Only the status part of an unread title is replaced; the other three parts of
					// the stored title keep their places.
					string tempDefTitle = tempNetworkTitle[0] + "_" + tempNetworkTitle[1]+  "_" + tempNetworkTitle[2] + "_" + tempNetworkTitle[3];
					yield return StartCoroutine(sys.networkScript.UpdateMessage(init.networkID,
					                                                    init.networkFrom,
					                                                    init.networkTo,
					                                                    init.memStatusString,
					                                                    tempDefTitle,
					                                                    "1"
					                                                    ));
				}
				// statusMsg goes back to "1" here and again at the end of Set, so the next reply
				// starts from the open-game status.
				setPref.SetPP(4);
				g.SwitchStatM(GUIChess.s.challenge1);
				g.statusMsg = "1";
			}
			#endregion
			#region set 12
			//================================= One step more ==========================================
			else if (situa == 12) {
				// Same flow as situa 0 but without checking login_ok or clearing guestBool:
				// whatever loginScript holds after the attempt is copied into the GUI.
				yield return StartCoroutine(sys.loginScript.Login());
				g.myID = sys.loginScript.login_user;
				g.changeUsername = sys.loginScript.currentUser.username;
				if (g.changeUsername == string.Empty) {
					g.SwitchStatM(GUIChess.s.chooseYourNick11);
				} else {
					g.SwitchStatM(GUIChess.s.challenge1);
				}
				
			}
			#endregion
		} else {
			UnityEngine.Debug.Log("SUCA");
			g.popGUI.Set(GUIChess.pop.noConnection);
			// Offline before any successful login returns the player to the login screen; a
			// logged-in player stays on the current screen.
			if (!sys.loginScript.login_ok) {
				g.SwitchStatM(GUIChess.s.login0);
			}
		}
		
		// Reached after every branch, online or not, so isLoading is cleared even when situa
		// matches no case.
		sys.networkScript.isLoading = false;
		g.statusMsg = "1";
	}
}
