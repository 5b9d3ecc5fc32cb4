/*
 * Animates the board side of a move: idle clips, selection and target particles, walking, capture,
 * promotion and castling, plus looping step sounds. Move state is shared through BoardInit, and
 * movePieceWalk and LastMove advance the piece by a Time.deltaTime-scaled step per call until it
 * passes its target. A quiet move then renames the piece and releases the board; a capture chains
 * KillPiece, WaitAttack and waitDie, renames the winner and lets LastMove finish the walk.
 * PieceDirectionRestore eases the moved piece back to its colour's resting rotation.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class BoardAnimations : MonoBehaviour {
	//reference
	private BoardInit BInit;
	private GameObject tmpPart;
	private C4_pippo_chess C0;

	//var pubbliche
	public bool pippoKill = false;
	
	//var private
	bool firstLook = false;
	/// <summary>
	/// True while PieceDirectionRestore may turn the last moved piece; set by ChangeName and
	/// cleared by WaitReturnPos after 0.6 seconds.
	/// </summary>
	bool isReturninRot = false;
	
	
	//var termporaneo
	private Transform returningRotTrans;
	private string returningRotColor;
	private string returningRotPieceType;
	/// <summary>
	/// Set when a capture finishes so LastMove walks the winner the rest of the way onto the
	/// captured square.
	/// </summary>
	private bool lastMoving = false;
	private GUIChess guiChess;
	
	/// <summary>
	/// Set by AnimPromote so PieceDirectionRestore leaves the rebuilt piece's rotation alone until
	/// WaitReturnPos clears it.
	/// </summary>
	private bool nonRuotareDopoLaPromozione = false;
	
	//partciles
	private Transform particleSelected;
	/// <summary>
	/// Template objects found by name in Awake: selection markers, move markers and promotion
	/// effects are cloned from them, while the die and hit effects are moved and replayed in place.
	/// </summary>
	private GameObject particleSelectedObject;
	private GameObject particleMovement;
	private GameObject particleDie;
	private GameObject particlePromote;
	private GameObject particleHit;
	
	
	void Awake () {
		
		
		BInit = transform.GetComponent<BoardInit>();
		C0 = transform.GetComponent<C4_pippo_chess>();
		guiChess = transform.GetComponent<GUIChess>();
		particleSelected = GameObject.Find("PartPieceSelect").transform;
		particleSelectedObject = GameObject.Find("PartPieceSelect");
		particleMovement = GameObject.Find("PartPieceMove");
		particleDie = GameObject.Find("PartDie");
		particlePromote = GameObject.Find("PartPromote");
		particleHit = GameObject.Find("PartHit");
		
		
	}
	
	//parte Idle
	//Animazione delle pedine
	public void StartAnimationPiece(GameObject piece, string animName) {
		// Plays on the root's Animation when it has one, otherwise on the child named Scaler,
		// which must then exist.
		if (piece.animation) {
			piece.animation.Play(animName);
		}
		else {
			(piece.transform.FindChild("Scaler")).animation.Play(animName);
		}
	}
	public IEnumerator DelayAnim(GameObject a) {
		// A random delay of 0 to 0.8 seconds before the idle clip staggers the pieces' idle
		// animations.
		yield return new WaitForSeconds(Random.Range(0.0f, 0.8f));
		StartAnimationPiece(a, "idle" + BInit.MakeRand());
	}
	/*	------------------	 */
	
	//particelle
	public void StartSelectionParticles() {
		//cambiamo temporaneamente il valore della variabile
		BInit.idlePiece = BInit.pieceSelected;
		//disegna le particelle gialle (selectable)
		DrawPossible();
		//disegna le particelle rosse (selezionato)
		DrawSelected();
	}
	
	private void DrawSelected() {
		// Only one selection marker exists at a time: the previous clone is destroyed before a new
		// one is placed on idlePiece's square.
		if (tmpPart != null) {
			Destroy(tmpPart);
		}
		tmpPart = Instantiate(particleSelectedObject, BInit.PiecePosition(BInit.idlePiece), Quaternion.identity) as GameObject;
		tmpPart.particleSystem.Play();
	}
	
	private void DrawPossible() {
		//delete the others
		DestroyPossible();
		
		// Each comma-separated entry is read as a two-character source square code followed by a
		// two-character destination; an empty entry, such as after a trailing comma, is skipped by
		// the length check.
		string[] total = C0.c0_get_next_moves().Split(new char [] {','});
		
		foreach (string one in total) {
			
			//mettiamo nella condizione che da in pasto nome array
			if (one.Length > 0 && one.Substring(0, 2) == BInit.idlePiece) {
				GameObject go = Instantiate(particleMovement, BInit.PiecePosition(one.Substring(2, 2)) + new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				// Markers are tagged toDestroy so DestroyPossible, run at the start of every
				// DrawPossible and by AnimArrocco, can find and remove them.
				go.tag = "toDestroy";
			}
		}
	}
	
	private void DestroyPossible() {
		foreach (GameObject one in GameObject.FindGameObjectsWithTag("toDestroy")) {
			Destroy(one);
		}
	}
	/* 	----------------		  	*/
	
	
	//Continua a camminare per poi mandarlo in IDLE o in ATTACK
	public void movePieceWalk() {
		if (BInit.animWalking) {
			Vector3 offset = BInit.moveDestination - BInit.moveStart;
			// The piece moves 4 units per second along the line from moveStart with no clamping,
			// so the stop test below detects arrival by overshoot.
			BInit.movingObject.transform.position = BInit.movingObject.transform.position + offset.normalized * Time.deltaTime * 4;	// change the pce position
			
			// The piece turns to face the target once per move, with firstLook reset in PieceStop;
			// no turn is made when the code read at animMoveTo has type letter R.
			if ((C0.c0_D_what_at(BInit.animMoveTo).Substring(1, 1) != "R") && !firstLook) {
				BInit.movingObject.transform.LookAt(BInit.moveDestination);	// lookAt an offsets
				firstLook = true;
			}
			
			float distance = Vector3.Distance (BInit.pivotMovingObject.position, BInit.moveDestination); //  l'istance cambia?
			// Distance is measured from pivotMovingObject; once it grows the piece has passed the
			// target, e.g. readings 0.3, 0.1 then 0.2 stop on the third call.
			if (distance > BInit.lastDistance) { // YES
				//stop Piece
				PieceStop();
			}
			else {
				BInit.lastDistance = distance;	 //NO
			}
			
			// A capture also stops once within 2.6 units, leaving the rest of the walk to LastMove
			// after the kill; pippoKill tells ChangeName to take that route.
			if (BInit.animPieceClicked.Length > 0) {	
				pippoKill = true;  // pippo killa il pezzo
				if (distance < 2.6f) {
					PieceStop();
				}
			}
		}
	}
	private void PieceStop() {
		StartAnimationPiece(BInit.movingObject, "idle1");
		StopCoroutine("SoundStep");
		//promote
		if (BInit.promote.Length > 0) {
			// Promotion runs before the capture test, and because it clears animPieceClicked a
			// promoting capture takes the quiet branch below.
			AnimPromote();
		}
		
		//if it's a piecekill then kills
		if (BInit.animPieceClicked.Length > 0) {
			// animWalking is cleared so movePieceWalk stops reaching PieceStop while the attack
			// plays; the rename waits until waitDie.
			BInit.animWalking = false;
			firstLook = false;
			KillPiece(BInit.animMoveFrom, BInit.animMoveTo);
		} else {
			//FINISH
			firstLook = false;
			ChangeName(BInit.animMoveFrom, BInit.animMoveTo);
			BInit.waitForAnimationMove = false; // checkburst
			
			StartCoroutine(BInit.DelayDragCamera(false));
			BInit.animWalking = false;
			
			Time.timeScale = 1f;
			BInit.textReplay.enabled = false;
			BInit.CheckGameOver();
			
			
		}
	}
	
	private void ChangeName(string original, string newName) {
		GameObject change = GameObject.Find("piece_" + original);
		// The first six characters are the prefix piece_, so piece_ plus original becomes piece_
		// plus newName.
		change.name = change.name.Substring(0, 6) + newName;
		isReturninRot = true;
		returningRotTrans = change.transform;
		// Colour and type are read at the new square after the rename, for use by
		// PieceDirectionRestore.
		returningRotColor = C0.c0_D_what_at(change.name.Substring(6,2)).Substring(0,1);
		returningRotPieceType = C0.c0_D_what_at(change.name.Substring(6,2)).Substring(1,1); // Serve per negarli il ritorno di posisizione sul movimento dell'arrocco
		
		// After a capture the winner still stands short of the square, so the walk resumes through
		// LastMove instead of the timed return.
		if (pippoKill) {
			lastMoving = true;  //in pippo_chess false
			pippoKill = false;
			StartAnimationPiece(BInit.movingObject, "walk");
			
		} else {
			StartCoroutine(WaitReturnPos());
		}
	}
	
	private IEnumerator WaitReturnPos() {
		yield return new WaitForSeconds(0.6f);
		isReturninRot = false;
		nonRuotareDopoLaPromozione = false;
		BInit.waitForAnimationMove = false; // checkburst
		
		StartCoroutine(BInit.DelayDragCamera(false));
		
	}
	
	//lancia l'animazione di attacco e distruzione del colore perdente
	private void KillPiece(string winner, string loser) {
		// animAttack blocks a second attack from starting during WaitAttack's half-second delay.
		if (!BInit.animAttack) {
			BInit.animAttack = true; // checkburst
			
			GameObject attacker = GameObject.Find("piece_" + winner);
			StartAnimationPiece(attacker, "attack");
			
			GameObject killed = GameObject.Find("piece_" + loser);
			
			// Timeline from the attack: hit effect at 0.3 s, die clip and sound at 0.5 s, death
			// particle and removal 0.6 s later, then the rename.
			StartCoroutine(WaitAttack(attacker, killed));
			StartCoroutine(MagicEffectAttack(attacker));
		}
	}
	
	private IEnumerator WaitAttack(GameObject winner, GameObject loser) {
		yield return new WaitForSeconds(0.5f);
		BInit.animAttack = false; // checkburst
		
		if (guiChess.boolSound) {
			DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("PieceDie" + BInit.RetrieveSoundName(loser));
		}	
		
		StartAnimationPiece(loser, "die"); // chiamo animazione
		
		StartCoroutine(waitDie(winner, loser)); // chiamo metodo che mi cambia l'aspetto delle pedine
	}
	
	private IEnumerator MagicEffectAttack(GameObject winner) {
		yield return new WaitForSeconds(0.3f);
		particleHit.transform.position = winner.transform.position + new Vector3(0, 2, 0) + winner.transform.position.normalized * 2 * BInit.moving;
		particleHit.particleSystem.Play();
		
		DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("Attack" + BInit.RetrieveSoundName(winner));
	}
	
	private IEnumerator waitDie(GameObject winner, GameObject loser) {
		
		//animazione di vittoria
		StartAnimationPiece(winner, "idle1");
		
		yield return new WaitForSeconds(0.6f);
		particleDie.transform.position = loser.transform.position - new Vector3(0, 0, 5) * BInit.moving;
		particleDie.particleSystem.Play();
		// The loser is moved far off the board and renamed instead of destroyed, so a later lookup
		// of piece_ plus its square finds only the winner.
		loser.transform.position = new Vector3(-5000, -5000, -5000);
		loser.name = "killed_" + loser.name;
		
		Time.timeScale = 1f;
		BInit.textReplay.enabled = false;
		
		ChangeName(BInit.animMoveFrom, BInit.animMoveTo);
	}
	
	/// <summary>
	/// Finishes a capture walk with the same overshoot test as movePieceWalk but no stop radius,
	/// then releases the board and checks for game over.
	/// </summary>
	public void LastMove() {
		if (lastMoving) {
			

			Vector3 offset = BInit.moveDestination - BInit.moveStart;
			BInit.movingObject.transform.position = BInit.movingObject.transform.position + offset.normalized * Time.deltaTime * 4;	// change the pce position
			float distance =  Vector3.Distance (BInit.pivotMovingObject.position, BInit.moveDestination);
			
			if (distance > BInit.lastDistance) { // YES
				lastMoving = false;
				BInit.waitForAnimationMove = false;
				
				StartCoroutine(BInit.DelayDragCamera(false));
				
				StartAnimationPiece(BInit.movingObject, "idle1");
				StopCoroutine("SoundStep");
				BInit.CheckGameOver();	// checkburst
			}
			else {
				BInit.lastDistance = Vector3.Distance (BInit.pivotMovingObject.position, BInit.moveDestination);
			}
		}
		
	
	}
	
	public void PieceDirectionRestore() {
		
		// Type R pieces keep their facing; others ease 5 × deltaTime of the way toward the rest
		// rotation per call, colour b using pieceRotationRev.
		if (isReturninRot && returningRotPieceType != "R") {
			
			if (nonRuotareDopoLaPromozione) {
				return;
			}
			
			if (returningRotColor == "b") {
				returningRotTrans.rotation = Quaternion.Lerp(returningRotTrans.rotation, BInit.pieceRotationRev, Time.deltaTime * 5);	// change the pce position

			} else {
				returningRotTrans.rotation = Quaternion.Lerp(returningRotTrans.rotation, BInit.pieceRotation, Time.deltaTime * 5);	// change the pce position	
			}
		}
	}
	
	private void AnimPromote() {
		
		// The board meshes are rebuilt, which is why the sound below looks the promoted piece up
		// again by its square.
		BInit.DestroyInGameMesh();
		BInit.Position2board();
		
		GameObject par = Instantiate(particlePromote, BInit.PiecePosition(BInit.promote), Quaternion.identity) as GameObject;
		
		if (guiChess.boolSound) {
			DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("PiecePromote" + BInit.RetrieveSoundName(GameObject.Find("piece_" + BInit.promote)));
		}
		
		par.tag = "toDestroy";
		BInit.promote = string.Empty;
		nonRuotareDopoLaPromozione = true;
		// The rebuilt board holds no captured piece: a capturing promotion ends as a quiet move.
		BInit.animPieceClicked = string.Empty; pippoKill = false;
	}
	
	//animazione di ARROCCO
	public IEnumerator AnimArrocco(string king, string destKing, string rook, string destRook) {
		// Waits a fixed three seconds for the king's walk, then snaps it onto moveDestination
		// instead of using the distance test.
		yield return new WaitForSeconds(3);
		if (guiChess.boolSound) {
			StopCoroutine("SoundStep");
		}
		
		BInit.waitForAnimationMove = false;
		
		StartCoroutine(BInit.DelayDragCamera(false));
		BInit.animWalking = false;
		
		BInit.movingObject.transform.position = BInit.moveDestination;
		StartAnimationPiece(BInit.movingObject, "idle2");
		
		//animazione TORRE
		BInit.movingObject = GameObject.Find("piece_" + rook);
		// The rook is placed directly, not walked, and renamed through ChangeName; movingObject
		// now refers to the rook for the sound lookup below.
		BInit.movingObject.transform.position = BInit.PiecePosition(destRook);
		ChangeName(rook, destRook);
		
		if (tmpPart != null) tmpPart.particleSystem.Stop();
		DestroyPossible();
		
		GameObject par = Instantiate(particlePromote, BInit.PiecePosition(destRook), Quaternion.identity) as GameObject;
		
		if (guiChess.boolSound) {
			DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("PiecePromote" + BInit.RetrieveSoundName(BInit.movingObject));
		}
		
		par.tag = "toDestroy";
	}
	
	public void StartSoundStep() {
		// The argument packs event name and interval as name;seconds, split again in SoundStep;
		// starting by string lets StopCoroutine("SoundStep") end it.
		StartCoroutine("SoundStep", "Walk" + BInit.RetrieveSoundName(BInit.movingObject) + ";" + BInit.RetrieveSoundTime(BInit.movingObject));
	}
	
	public IEnumerator SoundStep(string splitter) {
		string[] parts = splitter.Split(';');
		// Loops until stopped by name, firing the event once per interval, e.g. an interval of 0.4
		// gives 2.5 steps a second.
		while (true) {
			yield return new WaitForSeconds(float.Parse(parts[1]));
			
			DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(parts[0]);
		}
		
		
	}
}
