/*
 * Runs each frame to turn player input and opponent answers into chess moves on a 3D board. While
 * the game is not over and no move animation or popup is active, it does one of two things. On the
 * local side's turn it reads a selected piece by touch or mouse, drags it after a held touch, then
 * reads and checks a destination. Otherwise it applies the move queued in BInit.answer. Both paths
 * end in mMove, which records captures, starts the walk animation, updates the engine, flips the
 * side to move and rebuilds the list of moves. Camera and animation updates run every frame, even
 * after game over.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class BoardMovePieces : MonoBehaviour
{
	/// <summary>
	/// Sibling components are fetched in Awake; systema is read in OnEnable because it comes from
	/// guiChess, which Awake has already fetched.
	/// </summary>
	private BoardInit BInit;
	private BoardAnimations BAnim;
	private BoardCamera BCam;
	private SystemaScript systema;
	private GUIChess guiChess;
	private C4_pippo_chess C0;
	
	/// <summary>
	/// Set when a touch begins on an object; DragStupidPiece starts dragging once the touch has
	/// been held more than 0.4 seconds.
	/// </summary>
	private bool isTouching;
	private float timeTouching;
	/// <summary>
	/// The selected piece's GameObject, named "piece_" followed by its square. It is cleared on a
	/// drop or when no touches remain.
	/// </summary>
	public GameObject draggedPieceByTouch;
	/// <summary>
	/// Set only while a drag is running, so DropStupidPiece moves nothing for a plain tap or a
	/// mouse click.
	/// </summary>
	private bool enableDragging;
	/// <summary>
	/// Makes the mate check at game over run once per enable; OnEnable resets it.
	/// </summary>
	private bool soundWinFired;
	
	private void Awake()
	{
		guiChess = GetComponent<GUIChess> ();
		BInit = GetComponent<BoardInit>();
		BAnim = GetComponent<BoardAnimations>();
		BCam = GetComponent<BoardCamera>();
		C0 = GetComponent<C4_pippo_chess>();

	}//Awake

	private void OnEnable()
	{
		draggedPieceByTouch = null;
		soundWinFired = false;
		systema = guiChess.sysMain;
	}//OnEnable

	private void Update()
	{
		if (!BInit.gameOver)
		{
			WaitReplayTime();
			// waitForAnimationMove is set in mMove, so no new move is read while a piece is still
			// walking.
			if (!BInit.waitForAnimationMove && !systema.sysGui.popup) //se non ho una promozione o animazione in atto
			{
				// GetPiece must come before GetPieceDestination: a selection made this frame is
				// what the destination step checks against.
				if (BInit.moving == BInit.initialSelectedSide)
				{
					GetPiece();
					DragStupidPiece();
					GetPieceDestination();
				}
				else
				{
					if (BInit.answer.Length > 0)
					{
						OponentMove();
					}
				}//end moving
			}//end waitanimation
		}else if (!soundWinFired) //if gameOver: once, for a mate of the opponent
		{
			soundWinFired = true;
			// When the player is white this asks whether the black king is mated, so the win sound
			// plays only when the opponent has lost.
			if (guiChess.boolSound && C0.c0_D_is_mate_to_king(BInit.initialSelectedSide == 1 ? "b" : "w"))
				MasterAudio.FireCustomEvent("SoundWin");
		}

		BInit.RotSymbols();
		BCam.ReposCamera(); 
		if (!systema.sysGui.popup)
		{
			BCam.CustomZoomCamera();
			BCam.MoveCamera();
		}
		
		BAnim.movePieceWalk(); 
		BAnim.PieceDirectionRestore();
		BAnim.LastMove();
	}//Update
	
	private void WaitReplayTime()
	{
		// canReplay becomes true only after more than 5 seconds have passed since the last move,
		// whose time mMove stores.
		if (Time.time - BInit.timeLastReplay > 5)
			BInit.canReplay = true;
		else
			BInit.canReplay = false;
	}//WaitReplayTime

	/// <summary>
	/// Only a single touch in its Began phase, or a left mouse press, can select; multi-touch is
	/// ignored. Clicking another own piece replaces the current selection.
	/// </summary>
	private void GetPiece()
	{
		string nameObj = null;
		string strret = null;
		int ntouch;
		bool flgselect = false;

		ntouch = Input.touchCount;
		if (BInit.inputDevice == 0)
		{
			if (ntouch == 0) return;
			if (ntouch == 1)
			{
				if (Input.GetTouch(ntouch-1).phase == TouchPhase.Began)//phase = 0
				{
					if (BInit.doRayTouch(ntouch-1))
					{
						nameObj = BInit.hitTouch.transform.name;
						flgselect = true;
						isTouching = true;
						timeTouching = Time.time;
					}
				}
			}
		}

		if (BInit.inputDevice == 1)//mouse
		{
			if (!Input.GetMouseButtonDown(0)) return;
			
			if (guiChess.doRaycast() && guiChess.hit.rigidbody != null)
			{
				nameObj = guiChess.hit.transform.name;
				flgselect = true;
			}
		}
		
		if (flgselect == true)
		{
			// c0_D_what_at gives an empty string for an empty square; otherwise its first
			// character is the colour and its second the piece type.
			strret = C0.c0_D_what_at(nameObj);
			if (strret.Length > 0)
			{
				if ((BInit.initialSelectedSide == 1 && strret.Substring(0, 1) == "w") ||
					(BInit.initialSelectedSide == -1 && strret.Substring(0, 1) == "b"))
				{
					BInit.pieceSelected = nameObj;
					BAnim.StartSelectionParticles();

					draggedPieceByTouch = GameObject.Find ("piece_"+BInit.pieceSelected);
					if (guiChess.boolSound)
						MasterAudio.FireCustomEvent("PieceSelected"+BInit.RetrieveSoundName(draggedPieceByTouch));
				}
			}
		}//if flgselect
	}//GetPiece
	
	/// <summary>
	/// Each frame of the hold, the piece follows the touch ray's hit point, raised 8 units above
	/// it.
	/// </summary>
	private void DragStupidPiece()
	{
		//--- drag&drop
		if (isTouching && Time.time - timeTouching > 0.4f && draggedPieceByTouch != null)
		{
			BInit.doRayTouch(Input.touchCount-1);
			enableDragging = true;
			
			if (BInit.initialSelectedSide == 1)
			{
				draggedPieceByTouch.transform.position = BInit.hitTouch.point + new Vector3(0, 8, 0);
			}
			else
			{
				draggedPieceByTouch.transform.position = BInit.hitTouch.point + new Vector3(0, 8, 0);
			}

		}
	}//DragStupidPiece

	/// <summary>
	/// "return" puts the piece back on the square read from its name (the two characters after
	/// "piece_"). Otherwise it stops short of the target along the move direction, by 0.7 units, or
	/// by 2.5 on a capture. Example: e2 to e4 leaves it 0.7 units before the centre of e4, on the
	/// e2 side.
	/// </summary>
	public void DropStupidPiece(string positionClicked, bool killing)
	{
		if (enableDragging)
		{
			if (positionClicked == "return")
				draggedPieceByTouch.transform.position = BInit.PiecePosition(draggedPieceByTouch.transform.name.Substring(6, 2));
			else
			{
				Vector3 oldPos = BInit.PiecePosition(draggedPieceByTouch.transform.name.Substring(6, 2) );
				Vector3 newPos = BInit.PiecePosition(positionClicked);
				Vector3 trasla = (newPos - oldPos).normalized;

				if (!killing)
				{
					draggedPieceByTouch.transform.position = newPos - trasla * 0.7f;
				}
				else
				{
					draggedPieceByTouch.transform.position = newPos - trasla * 2.5f;
				}
			}
			draggedPieceByTouch = null;
			enableDragging = false;
		}
	}//DropStupidPiece

	private void GetPieceDestination()
	{
		string nameObj = null;
		string strret = null;
		bool flgdest = false;
		int ntouch;

		ntouch = Input.touchCount;

		// With no touches left, drag tracking stops, but BInit.pieceSelected is kept so a later
		// tap can still pick the destination.
		if (ntouch == 0)
		{
			isTouching = false;
			draggedPieceByTouch = null;
		}
		
		//---control to drop your own piece when trying to send an illegal position
		//---- first, when you release the piece where there is another of an own piece
		if (BInit.pieceSelected != null && ntouch > 0)
		{
			// Releasing over the selected piece or over any other own piece sends the dragged
			// piece back to its square.
			if ( (Input.GetTouch(ntouch-1).phase == TouchPhase.Ended) && BInit.doRayTouch(ntouch-1) )
			{
				if (BInit.hitTouch.transform.name == BInit.pieceSelected)
				{
					DropStupidPiece("return", false);
				}
	
				string strIdleMan = C0.c0_D_what_at(BInit.hitTouch.transform.name);
				if (strIdleMan.Length > 0)
				{
					if ((BInit.initialSelectedSide == 1 && strIdleMan.Substring(0, 1) == "w") || 
						(BInit.initialSelectedSide == -1 && strIdleMan.Substring(0, 1) == "b"))
					{
						DropStupidPiece("return", false);
					}
				}

				
			}
		}
		
		//--- then we determine the destination
		if (BInit.inputDevice == 0)
		{
			// A touch destination is taken only when a single touch ends; a release that hits
			// nothing sends the dragged piece back.
			if (BInit.pieceSelected == null || ntouch == 0) return;
			
			if (ntouch == 1)
			{
				if (Input.GetTouch(ntouch-1).phase == TouchPhase.Ended)
				{
					if (BInit.doRayTouch(ntouch-1))
					{
						nameObj = BInit.hitTouch.transform.name;
						isTouching = false;
						flgdest = true;
					} else {
						DropStupidPiece("return", false); //nothing happened, return dragged piece'
					}
				}
			}
		}
		
		if (BInit.inputDevice == 1)//mouse
		{
			if (BInit.pieceSelected == null) return;
			
			// GetMouseButtonDown stays true for the whole frame, so the click that selected a
			// piece in GetPiece also reaches this point.
			if (!Input.GetMouseButtonDown(0)) return;
			
			if (guiChess.doRaycast() && guiChess.hit.rigidbody != null)
			{
				nameObj = guiChess.hit.transform.name;
				flgdest = true;
			}
		}
		
		//---then we check validity of destination
		if (flgdest == true)
		{
			// The captured square from c0_D_taken_at can differ from the clicked one, as in en
			// passant. The move is tried only if that square is empty or holds an enemy piece, and
			// the engine's c0_D_can_be_moved accepts it.
			strret = C0.c0_D_what_at(C0.c0_D_taken_at(BInit.pieceSelected, nameObj));
			
			
			BInit.animPieceClicked = strret;
			
			bool manKilled = false;
			
			if (strret.Length == 0 || 
				(BInit.initialSelectedSide == 1 && strret.Substring(0, 1) == "b" ) ||
				(BInit.initialSelectedSide == -1 && strret.Substring(0, 1) == "w" ) )
			{
				if (C0.c0_D_can_be_moved(BInit.pieceSelected, nameObj))
				{
					// Persistent statistics follow. killedPieces counts every capture, and the
					// per-type counters are picked by the second character; capturing a king
					// increases no per-type counter.
					BInit.WriteStatusString(BInit.pieceSelected + "," + nameObj);//azzarda la mossa backup
					
					if (strret.Length > 0)
					{
						manKilled = true;
						systema.ppScript.SetInt("killedPieces", systema.ppScript.GetInt("killedPieces", false) + 1);
						if ( strret.Substring(1, 1)  == "p") //pawn
						{
							systema.ppScript.SetInt("killedPawn", systema.ppScript.GetInt("killedPawn", false) + 1);
						}else
							if ( strret.Substring(1, 1)  == "Q") //queen
							{
								systema.ppScript.SetInt("killedQueen", systema.ppScript.GetInt("killedQueen", false) + 1);
							}
							else
								if ( strret.Substring(1, 1)  == "R") //rook
								{
									systema.ppScript.SetInt("killedRook", systema.ppScript.GetInt("killedRook", false) + 1);
								}else
									if ( strret.Substring(1, 1)  == "B") //bishop
									{
										systema.ppScript.SetInt("killedBishop", systema.ppScript.GetInt("killedBishop", false) + 1);
									}else
										if ( strret.Substring(1, 1)  == "N") //knight
										{
											systema.ppScript.SetInt("killedKnight", systema.ppScript.GetInt("killedKnight", false) + 1);
										}
						
					}
					
					systema.ppScript.SetInt("totMoves", systema.ppScript.GetInt("totMoves", false) + 1);
					
					// Runs before mMove and before pieceSelected is cleared, because mMove needs
					// the source square.
					DropStupidPiece(nameObj, manKilled);
					
					mMove(BInit.pieceSelected, nameObj);
					BInit.idlePiece = nameObj; //for arrow feed back
					BInit.pieceSelected = null;
					
					// In games against the AI the move goes to the AI coroutine; otherwise the
					// status string is stored under "msgSendTo".
					if (BInit.tipeOfGame == 0) //vs AI
						StartCoroutine(BInit.SendToAI());
					else
						systema.ppScript.SetString("msgSendTo", BInit.memStatusString, true, false);
	
				} else {
					DropStupidPiece("return", false);
				}
			}
			
		}//if flgdest

	}//GetPieceDestination
	
	private void OponentMove()
	{
		// With an answer such as "e7,e5", cFrom is "e7" and cTo is "e5"; the character at index 2
		// is skipped.
		string cFrom = BInit.answer.Substring(0, 2);
		string cTo = BInit.answer.Substring(3, 2);
		BInit.animPieceClicked = C0.c0_D_what_at(C0.c0_D_taken_at(cFrom, cTo));
		BInit.WriteStatusString(BInit.answer);
		// Cleared before mMove so that Update does not apply the same answer again on the next
		// frame.
		BInit.answer = string.Empty;
		mMove(cFrom, cTo);
	}//OponentMove
	
	/// <summary>
	/// whoIsIt and the captured piece are read before c0_move_to changes the board, since
	/// afterwards the source square is empty.
	/// </summary>
	private void mMove(string moveFrom, string moveTo)
	{
		BInit.timeLastReplay = Time.time;

		string whoIsIt = C0.c0_D_what_at(moveFrom);
		//--- Eventual killing piece
		string taken = C0.c0_D_taken_at(moveFrom, moveTo);
		string manKilled = C0.c0_D_what_at(taken);
		if (manKilled.Length > 0)
		{
			BInit.AddListKilled(manKilled);
			// En passant: the taken pawn goes by the destination's name, where BoardAnimations kills it.
			GameObject.Find("piece_" + taken).name = "piece_" + moveTo;
		}
		
		//--- Inform the chess engine what man I'm going to promote
		C0.c0_become_from_engine = BInit.Piece2promote;
		
		//---Animation on the moving piece
		BInit.waitForAnimationMove = true;
		// Camera dragging is turned off while the piece walks.
		BCam.dontDrag = true;
		
		BInit.animWalking = true;
		BInit.moveStart = BInit.PiecePosition(moveFrom);
		BInit.moveDestination = BInit.PiecePosition(moveTo);
		BInit.movingObject = GameObject.Find("piece_"+moveFrom);
		
		if (guiChess.boolSound)
			BAnim.StartSoundStep();

		BAnim.StartAnimationPiece(BInit.movingObject, "walk");
		BInit.pivotMovingObject = BInit.movingObject.transform.FindChild("Position").transform;
		BInit.animMoveFrom = moveFrom;
		BInit.animMoveTo = moveTo;
		BInit.lastDistance = Vector3.Distance(BInit.pivotMovingObject.position, BInit.moveDestination);
		//----
		C0.c0_move_to(BInit.animMoveFrom, BInit.animMoveTo);//<---here, the outside of this class, affected of move
		ChangeSide();
		C0.c0_sidemoves = -C0.c0_sidemoves;//the engine must know when turn is changed. makemove[wb] changes it, but not here.
		
		GetPromoteArrocc(whoIsIt);
		
		//--- PROXsMOVE  upgrade
		string sstring = string.Empty;
		// Splits the engine's move string into 4-character moves. Example: "e2e4g1f3" becomes
		// "e2e4;g1f3;", which Split turns into "e2e4", "g1f3" and a trailing empty entry. A
		// remainder shorter than 4 characters is dropped.
		string cstring = C0.c0_moveslist;
		while (cstring.Length >= 4)
		{
			sstring = sstring + cstring.Substring(0, 4) + ";";
			cstring = cstring.Substring(4);
		}

		BInit.listMoves = sstring.Split(';');

	}//mMove

	/// <summary>
	/// chi is the piece that moved, read before the move; castling is found from the king's from-to
	/// squares alone.
	/// </summary>
	public void GetPromoteArrocc(string chi)
	{
		string movement = BInit.animMoveFrom + BInit.animMoveTo;
		// Castling is the king's move between its fixed squares. The rook is then animated from
		// its corner square to the square beside the king.
		if (movement == "e1c1" && chi == "wK")
		{
			StartCoroutine(BAnim.AnimArrocco("e1", "c1", "a1", "d1"));
		}
		if (movement == "e1g1" && chi == "wK")
		{
			StartCoroutine(BAnim.AnimArrocco("e1", "g1", "h1", "f1"));
		}
		if (movement == "e8g8" && chi == "bK")
		{
			StartCoroutine(BAnim.AnimArrocco("e8", "g8", "h8", "f8"));
		}
		if (movement == "e8c8" && chi == "bK")
		{
			StartCoroutine(BAnim.AnimArrocco("e8", "c8", "a8", "d8"));
		}

		//see ChangePiece in BoardPopUp
		if ( (chi == "wp" && BInit.animMoveTo.Substring(1, 1) == "8") || 
		    (chi == "bp" && BInit.animMoveTo.Substring(1, 1) == "1") )
		{
			// A pawn reaching the last rank stores its square in BInit.promote for the promotion
			// step.
			BInit.promote = BInit.animMoveTo;
		}


	}//GetPromoteArrocc

	/// <summary>
	/// guiChess.moving ends up 0 when it is now the local player's turn and 1 when it is the
	/// opponent's. Example: the player is black and white has just moved, so moving becomes -1 and
	/// guiChess.moving becomes 0.
	/// </summary>
	public void ChangeSide()
	{
		if (BInit.moving == 1)
		{
			BInit.moving = -1;
			guiChess.moving = 1; //change main camera
			if (BInit.initialSelectedSide == -1)
				guiChess.moving = 0;
		}else
		{
			BInit.moving = 1;
			guiChess.moving = 0; //change main camera
			if (BInit.initialSelectedSide == -1)
				guiChess.moving = 1;
		}
	}//ChangeSide

}
