using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The board controller: sets a game up (start position, resumed game or challenge), keeps the status
// string, the AI's turn, the end of the game and the replay of the opponent's last move.
public class BoardInit : MonoBehaviour
{
	private GUIChess guiChess;
	private BoardMovePieces BMove;
	private BoardAnimations BAnim;
	private BoardCamera BCam;
	private C4_pippo_chess C0;

	//--- the game, as GUIChess sets it
	public int tipeOfGame;					// 0 against the AI, 1 challenge
	public int initialSelectedSide = 1;		// the player's side: 1 white, -1 black
	public string speciesW = "O";			// army letters (GUIChess.IntToLetter)
	public string speciesB = "O";
	public int idNetworkMsg;				// row of the answered challenge in networkScript.msgTo
	// Status string: "<white army>;<black army>;<player's side W|B>;<from,to>;<from,to>;..." e.g.
	// "O;U;W;e2,e4;e7,e5;". Empty until the first move. It is also a challenge's message body.
	public string memStatusString = "";

	//--- challenge
	public string networkID = "";
	public string networkFrom = "";			// the opponent (user_from of the answered message)
	public string networkTo = "";			// this player
	public string networkTitle = "";
	public string networkOponent = "";
	public string whiteArmy = "";			// "W" + white army letter
	public bool firstmove;					// a new challenge as white: the message is created on leaving

	//--- turn and end
	public int moving = 1;					// side to move: 1 white, -1 black
	public string answer = "";				// the opponent's move to play, "e7,e5"
	public bool gameOver;
	public bool textChessMate;
	public bool finito;
	public string message2show = "";
	public string Piece2promote = "Q";
	public string[] listMoves = new string[0];
	public List<string> listKilled = new List<string>();

	//--- input and move animation
	public int inputDevice;					// 0 touch, 1 mouse
	public RaycastHit hitTouch;
	public string pieceSelected;
	public string idlePiece;
	public string animPieceClicked = "";
	public string promote = "";
	public bool waitForAnimationMove;
	public bool animWalking;
	public bool animAttack;
	public bool canReplay;
	public float timeLastReplay;
	public Vector3 moveStart;
	public Vector3 moveDestination;
	public GameObject movingObject;
	public Transform pivotMovingObject;
	public string animMoveFrom;
	public string animMoveTo;
	public float lastDistance;
	public Quaternion pieceRotation = Quaternion.identity;		// white faces +z (towards rank 8)
	public Quaternion pieceRotationRev = Quaternion.Euler(0, 180, 0);	// black the other way
	public GUIText textReplay;

	//--- cameras (BoardCamera)
	public GameObject tempCameraSide;
	public GameObject tempCameraTop;
	public GameObject tempCameraTopRev;
	public Transform cameraTop;
	public Transform cameraTopRev;
	public Transform whiteLookAt;
	public Transform blackLookAt;
	public Vector3 whiteLookAtV3;
	public Vector3 blackLookAtV3;
	public Vector3 origCameraWhite;
	public Vector3 origCameraBlack;
	public Vector3 origCameraRev;
	public float initialCameraSideX;
	public float zoomMin;
	public float zoomMax;
	public float zoomMaxAtt;

	private Vector3 restCameraWhite;
	private Vector3 restCameraBlack;
	private Dictionary<string, Transform> squares = new Dictionary<string, Transform>();
	private List<GameObject> pieces = new List<GameObject>();
	private string replayMove = "";

	// Where the camera closes in during a capture: halfway between the target square and its rest.
	public Vector3 posCameraKill
	{
		get { return Vector3.Lerp(moveDestination, initialSelectedSide == 1 ? origCameraWhite : origCameraBlack, 0.5f); }
	}

	public void LateAwake()
	{
		guiChess = GetComponent<GUIChess>();
		BMove = GetComponent<BoardMovePieces>();
		BAnim = GetComponent<BoardAnimations>();
		BCam = GetComponent<BoardCamera>();
		C0 = GetComponent<C4_pippo_chess>();

		Transform cams = GameObject.Find("Cameras").transform;
		tempCameraSide = cams.FindChild("CameraSide").gameObject;
		tempCameraTop = cams.FindChild("CameraTop").gameObject;
		tempCameraTopRev = cams.FindChild("CameraTopRev").gameObject;
		cameraTop = tempCameraTop.transform;
		cameraTopRev = tempCameraTopRev.transform;
		origCameraRev = cameraTopRev.position;

		whiteLookAt = GameObject.Find("TargetCameraW").transform;
		blackLookAt = GameObject.Find("TargetCameraB").transform;
		whiteLookAtV3 = whiteLookAt.position;
		blackLookAtV3 = blackLookAt.position;
		// The side camera rests where GUIChess brings it: TargetAndreaW / TargetAndreaB.
		restCameraWhite = GameObject.Find("TargetAndreaW").transform.position;
		restCameraBlack = GameObject.Find("TargetAndreaB").transform.position;
		origCameraWhite = restCameraWhite;
		origCameraBlack = restCameraBlack;

		// Field of view: the camera's own at rest, closer while a piece walks, closest on a capture.
		zoomMin = tempCameraSide.camera.fieldOfView;
		zoomMax = zoomMin * 0.8f;
		zoomMaxAtt = zoomMin * 0.6f;

		Transform board = GameObject.Find("Scacchiera").transform;
		for (int f = 0; f < 8; f++)
		{
			for (int r = 1; r <= 8; r++)
			{
				string sq = "abcdefgh"[f] + r.ToString();
				squares[sq] = board.FindChild(sq);
			}
		}

		textReplay = GameObject.Find("TextReplay").GetComponent<GUIText>();
		textReplay.enabled = false;

		inputDevice = Input.touchSupported ? 0 : 1;

		BMove.enabled = false;
	}//LateAwake

	private void OnEnable()
	{
		// Enabled before GUIChess.Start called LateAwake (scene start): no game to set up yet.
		if (squares.Count == 0)
			return;

		ClearState();
		finito = false;
		DestroyInGameMesh();

		if (tipeOfGame == 1)
		{
			// GUIChess names the opponent only for a new challenge as white; otherwise a message was answered.
			firstmove = networkOponent.Length > 0;
			if (!firstmove)
				ReadChallenge();
		}
		// A resumed game against the AI takes the armies and the side from the status string.
		List<string> moves = ReadStatus(memStatusString, tipeOfGame == 0);
		PlayMoves(moves, moves.Count);
		whiteArmy = "W" + speciesW;

		origCameraWhite = restCameraWhite;
		origCameraBlack = restCameraBlack;
		initialCameraSideX = (initialSelectedSide == 1 ? restCameraWhite : restCameraBlack).x;
		BCam.dontDrag = false;
		timeLastReplay = Time.time - 6f;	// the opponent's last move can be replayed at once

		Position2board();
		BMove.enabled = true;

		bool mate;
		if (Ended(out mate))
			gameOver = textChessMate = finito = true;	// a finished game: nothing left to play
		else if (tipeOfGame == 0 && moving != initialSelectedSide)
			BMove.StartCoroutine(SendToAI());
	}//OnEnable

	// Reads the answered message: ids, opponent, armies from the title, this player's id and army in a VUOTO slot.
	private void ReadChallenge()
	{
		NetworkGalvalixBased nk = guiChess.sysMain.networkScript;
		networkID = nk.msgTo[idNetworkMsg, 0];
		networkFrom = networkOponent = nk.msgTo[idNetworkMsg, 3];
		networkTo = nk.msgTo[idNetworkMsg, 4];
		memStatusString = nk.msgTo[idNetworkMsg, 5] ?? string.Empty;

		string[] title = nk.msgTo[idNetworkMsg, 1].Split('_');
		if (title[0] == "VUOTO")
			title[0] = guiChess.myID + ":W:" + speciesW;
		else if (title[1] == "VUOTO")
			title[1] = guiChess.myID + ":B:" + speciesB;
		initialSelectedSide = title[0].Split(':')[0] == guiChess.myID ? 1 : -1;
		speciesW = title[0].Split(':')[2];
		speciesB = title[1].Split(':')[2];
		networkTitle = string.Join("_", title);
	}//ReadChallenge

	public void ResetBoard()
	{
		BMove.StopAllCoroutines();
		BAnim.StopAllCoroutines();
		StopAllCoroutines();
		DestroyInGameMesh();
		ClearState();
		C0.c0_start_position();
		listKilled.Clear();
		moving = 1;

		memStatusString = networkID = networkFrom = networkTo = networkTitle = networkOponent = string.Empty;
		firstmove = false;
		idNetworkMsg = -1;
		tipeOfGame = 0;

		Time.timeScale = 1f;
		textReplay.enabled = false;
		tempCameraSide.camera.fieldOfView = zoomMin;
		BMove.enabled = false;
	}//ResetBoard

	private void ClearState()
	{
		gameOver = textChessMate = waitForAnimationMove = animWalking = animAttack = false;
		answer = promote = replayMove = string.Empty;
		pieceSelected = null;
		listMoves = new string[0];
	}//ClearState

	#region Status string
	public void WriteStatusString(string move)
	{
		if (memStatusString.Length == 0)
			memStatusString = Header();
		memStatusString += move + ";";
	}//WriteStatusString

	// Before a replay: the engine goes back to the position before the opponent's last move, which
	// ReplayLastMove hands to BoardMovePieces as answer (OponentMove writes it back into the string).
	public void DecodeStatusString()
	{
		List<string> moves = ReadStatus(memStatusString, tipeOfGame == 0);
		int n = moves.Count;
		replayMove = string.Empty;
		if (!gameOver && n > 0 && moving == initialSelectedSide)
			replayMove = moves[--n];
		PlayMoves(moves, n);
	}//DecodeStatusString

	private string Header()
	{
		return speciesW + ";" + speciesB + ";" + (initialSelectedSide == 1 ? "W" : "B") + ";";
	}//Header

	private List<string> ReadStatus(string status, bool header)
	{
		List<string> moves = new List<string>();
		string[] parts = status.Split(';');
		if (parts.Length < 4)
			return moves;
		if (header)
		{
			speciesW = parts[0];
			speciesB = parts[1];
			initialSelectedSide = parts[2] == "B" ? -1 : 1;
		}
		for (int i = 3; i < parts.Length; i++)
		{
			if (parts[i].Length == 5)
				moves.Add(parts[i]);
		}
		return moves;
	}//ReadStatus

	// The engine from the start through the first n moves (side flipped after each, as BoardMovePieces does).
	private void PlayMoves(List<string> moves, int n)
	{
		C0.c0_start_position();
		listKilled.Clear();
		string status = string.Empty;
		for (int i = 0; i < n; i++)
		{
			string from = moves[i].Substring(0, 2);
			string to = moves[i].Substring(3, 2);
			string killed = C0.c0_D_what_at(C0.c0_D_taken_at(from, to));
			if (killed.Length > 0)
				AddListKilled(killed);
			C0.c0_become_from_engine = Piece2promote;
			C0.c0_move_to(from, to);
			C0.c0_sidemoves = -C0.c0_sidemoves;
			status += moves[i] + ";";
		}
		memStatusString = n > 0 ? Header() + status : string.Empty;
		moving = C0.c0_sidemoves;
		// guiChess.moving as BoardMovePieces.ChangeSide maps it: 0 on the player's turn.
		guiChess.moving = moving == initialSelectedSide ? 0 : 1;
	}//PlayMoves
	#endregion

	#region Pieces
	public Vector3 PiecePosition(string square)
	{
		return squares[square].position;
	}//PiecePosition

	// One piece object per piece in the engine: ARMY/<W|B><army>/<W|B><army><kind>, named "piece_<square>".
	public void Position2board()
	{
		string[] kinds = { "pawn", "rook", "knight", "bishop", "queen", "king" };
		foreach (string sq in squares.Keys)
		{
			string code = C0.c0_D_what_at(sq);
			if (code.Length == 0)
				continue;
			bool white = code.Substring(0, 1) == "w";
			string army = (white ? "W" : "B") + (white ? speciesW : speciesB);
			string kind = kinds["pRNBQK".IndexOf(code.Substring(1, 1))];
			GameObject prefab = Resources.Load<GameObject>("ARMY/" + army + "/" + army + kind);
			GameObject piece = Instantiate(prefab, PiecePosition(sq), white ? pieceRotation : pieceRotationRev) as GameObject;
			piece.name = "piece_" + sq;
			pieces.Add(piece);
			BAnim.StartCoroutine(BAnim.DelayAnim(piece));
		}
	}//Position2board

	public void DestroyInGameMesh()
	{
		foreach (GameObject piece in pieces)
			Destroy(piece);
		pieces.Clear();
	}//DestroyInGameMesh

	public void AddListKilled(string piece)
	{
		listKilled.Add(piece);
	}//AddListKilled

	public string MakeRand()
	{
		return Random.Range(1, 3).ToString();
	}//MakeRand

	// Keeps each piece's "Symbol" child (when its prefab has one) turned to the camera in use.
	public void RotSymbols()
	{
		Vector3 eye = ActiveCamera().transform.position;
		foreach (GameObject piece in pieces)
		{
			Transform symbol = piece.transform.FindChild("Symbol");
			if (symbol != null)
				symbol.LookAt(eye);
		}
	}//RotSymbols

	public string RetrieveSoundName(GameObject piece)
	{
		return piece.GetComponent<MyName>().myNameForSound;
	}//RetrieveSoundName

	public float RetrieveSoundTime(GameObject piece)
	{
		return piece.GetComponent<MyName>().stepTime;
	}//RetrieveSoundTime
	#endregion

	#region Input and camera
	// The camera GUIChess raycasts through: the side camera, or the reversed top one in the other view.
	private GameObject ActiveCamera()
	{
		return tempCameraSide.camera.enabled ? tempCameraSide : tempCameraTopRev;
	}//ActiveCamera

	public bool doRayTouch(int touch)
	{
		Vector3 pointer = touch >= 0 && touch < Input.touchCount ? (Vector3)Input.GetTouch(touch).position : Input.mousePosition;
		return Physics.Raycast(ActiveCamera().camera.ScreenPointToRay(pointer), out hitTouch, 1000f);
	}//doRayTouch

	public IEnumerator DelayDragCamera(bool drag)
	{
		yield return new WaitForSeconds(0.5f);
		BCam.dontDrag = drag;
	}//DelayDragCamera
	#endregion

	#region AI, end, replay
	public IEnumerator SendToAI()
	{
		// The move is over once nothing has walked or waited for 0.7 s (BoardAnimations clears the lock
		// again 0.6 s after a piece stops) and 3.1 s have passed since it began (a castling's rook, at 3 s).
		float quiet = 0f;
		while (quiet < 0.7f || Time.time - timeLastReplay < 3.1f)
		{
			yield return null;
			quiet = waitForAnimationMove || animWalking ? 0f : quiet + Time.deltaTime;
		}
		if (gameOver)
			yield break;
		// The settings slider (1..6, saved as aiStrength) is the AI's strength.
		string best = C0.c0_D_best_move(Mathf.CeilToInt(Mathf.Clamp(guiChess.mSliderValue, 1f, 6f)));
		if (best.Length == 4)
			answer = best.Substring(0, 2) + "," + best.Substring(2, 2);
	}//SendToAI

	private bool Ended(out bool mate)
	{
		string side = C0.c0_sidemoves == 1 ? "w" : "b";
		mate = C0.c0_D_is_mate_to_king(side);
		return mate || C0.c0_D_is_pate_to_king(side);
	}//Ended

	// After each move's animation: mate or stalemate of the side to move ends the game.
	public void CheckGameOver()
	{
		bool mate;
		if (gameOver || !Ended(out mate))
			return;
		gameOver = textChessMate = finito = true;
		bool lost = mate && C0.c0_sidemoves == initialSelectedSide;

		LanguageController lang = guiChess.sysMain.langScript;
		if (mate)
			message2show = lang.Translate("checkmate") + "\n" + lang.Translate(lost ? "you_lose" : "you_win");
		else
			message2show = lang.Translate("stalemate");

		// statInfo2 0 win, 1 lose, 2 draw, saved by SetPP(8) as win/lose/pate. In a challenge this counts the
		// mover's result; the receiver counts it on reading the message (AllAndMore).
		int k = !mate ? 2 : (lost ? 1 : 0);
		guiChess.getPref.RefreshStat();
		guiChess.statInfo2[k] = (int.Parse(guiChess.statInfo2[k]) + 1).ToString();
		guiChess.setPref.SetPP(8);
		// The code as the opponent (the message's receiver) reads it: 2 lost, 3 won, 4 draw.
		if (tipeOfGame == 1)
			guiChess.statusMsg = !mate ? "4" : (lost ? "3" : "2");
		guiChess.popGUI.Set(GUIChess.pop.statMatch);
	}//CheckGameOver

	// After DecodeStatusString and DestroyInGameMesh: the pieces again, then the last move slowed down.
	public void ReplayLastMove()
	{
		Position2board();
		if (replayMove.Length == 0)
			return;
		textReplay.text = guiChess.sysMain.langScript.Translate("replay");
		textReplay.enabled = true;
		Time.timeScale = 0.5f;
		answer = replayMove;
		replayMove = string.Empty;
	}//ReplayLastMove
	#endregion
}
