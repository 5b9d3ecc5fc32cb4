/*
 * Drives the chess game's menus and in-match overlay with Unity's immediate-mode GUI. The integer
 * stat picks which screen DrawWindow draws, and SwitchStatM is where stat changes; it also turns
 * cameras, fog, particles and the board on or off. Awake gathers scene objects and scales the
 * skin's fonts to the screen. Start sorts the army textures, places a pair of king models per army
 * for the selection camera, and then either starts the AllAndMore coroutine with code 0 (when an
 * email is stored) or opens the login screen. Each OnGUI pass draws the top bar when oGUI is set,
 * then either the menu window or the in-match side panel, while Update runs touch scrolling, music
 * volume, the turn label and the camera fly-in that enables the board.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using DarkTonic.MasterAudio;

public class GUIChess : MonoBehaviour
{    
	#region ButtonVariablesGui
	public GUISkin mSkinAND;

	
	[HideInInspector]
	public float mSliderValue = 1.0f;
	[HideInInspector]	
	public float timerCheckMsg;

	[HideInInspector]
	public Transform[] targetCamera = new Transform[3];	
	[HideInInspector]
	public Transform[] targetCamAnd = new Transform[2];
	[HideInInspector]
	public GameObject cameraSide;
	[HideInInspector]
	public GameObject cameraTop;
	[HideInInspector]
	public GameObject cameraSide2D;
	[HideInInspector]
	public GameObject cameraTop2D;
	[HideInInspector]
	public RaycastHit hit;
	
	private int lenSearched;
	private GameObject cameraPath;
	private GameObject particlesInstance;
	[HideInInspector]
	public int moving;
	[HideInInspector]
	public int numeroUccisioni;
	private int tmpMoving;
	/// <summary>
	/// Popup identifiers passed to popGUI.Set; each constant selects one message or dialog in
	/// PopGUI.
	/// </summary>
	public struct pop
	{
		public const int welcome = 0;
		public const int notDisponible = 1;
		public const int noConnection = 2;
		public const int challenged = 3;
		public const int loginWrong = 4;
		public const int surrender = 5;
		public const int backToMenu = 6;
		public const int invalidMail = 7;
		public const int buyArmy = 8;
		public const int sendMsg = 9;
		public const int emailSended = 10;
		public const int reminderMatch = 11;
		public const int waitAnswer = 12;
		public const int accountGuest = 13;
		public const int statMatch = 14;
		public const int empty = 15;
		public const int makeFirstMove = 16;
		public const int noConnection2 = 17;
	}
	
	private GameObject nebbia;
	private GameObject nebbia2;
	
	private GameObject selCamSide;
	private GameObject selRaycastCam;
	private GameObject allKings;
	private GameObject cameras;
	
	/// <summary>
	/// Screen identifiers stored in stat and switched on by DrawWindow, SideGUI and SwitchStatM.
	/// The three army-selection steps use 30, 31 and 32 (race, side, world), so no screen uses 3.
	/// The suffix digits match the values so a raw number can be traced back to its screen.
	/// </summary>
	public struct s
	{
		public const int login0 = 0;
		public const int challenge1 = 1;
		public const int settings2 = 2;
		public const int play30 = 30;
		public const int play31 = 31;
		public const int play32 = 32;
		public const int sidegui4 = 4;
		public const int sidegui5 = 5;
		public const int SignIn6 = 6;
		public const int challengeSelect7 = 7;
		public const int resume8 = 8;
		public const int statistics9 = 9;
		public const int shop10 = 10;
		public const int chooseYourNick11 = 11;
		public const int friendList12 = 12;
		public const int remindPass13 = 13;
		public const int credits14 = 14;
	}
	#endregion
	
	#region labelVariablesGui
	private string insertnickname;
	private string selectWorld;	
	
	private string matchesInProgress;
	
	private string boxResume;
	private string resume;
	private string makeNew;
	
	private string surrender;
	private string backToMenu;
	
	private string random;
	private string stringFriendsList;
	private string selRace;
	private string next;
	private string selectSide;
	private string facebookString;
	private string emailString;
	private string selEnemy;
	
	private string oK;
	private string loginWrong;
	private string stringLogin;
	private string stringBack;
	
	private string yes;
	private string no;
	private string store;
	private string settings;
	private string stats;
	private string credits;
	private string fbLogin;
	private string StringPlayY;
	private string rankings;
	
	private string recovery;
	private string resetPsw;
	private string welcome;
	private string insertEmail;
	
	private string noMatches;
	private string noConnection;
	
	private string changeString;
	private string newSingleBat;	
	private string newMultiBat;
	
	private string sound;
	private string music;
	private string difficulty;
	private string replay;
	
	/// <summary>
	/// One translated army label per army pair, indexed like kingsTarget and indexSpecies.
	/// SwitchLang writes indices 0 to 2, so the ARMY folder must hold at least six textures (three
	/// pairs) or that write goes out of range.
	/// </summary>
	private string[] speciesSelected;
	private string[] levelDiffSelected = new string[6];
	private string[] stringLabelSide = new string[2];
	private string[] stringWB = new string[2];
	private string[] statInfo = new string[12];
	
	private string buy;
	private string buyed;
	private string[] stringButBuy;
	#endregion

	//---------------------------------------------------------------------------------------------------------//
	//---------------------------------------------------------------------------------------------------------//
	private float percWidth;
	private float percHeight;
	private float timerCheckTurn;
	private float timerSearchFriend;
	
	/// <summary>
	/// Starts at a value no screen uses, so DrawWindow and SideGUI draw nothing until Start calls
	/// SwitchStatM or the coroutine it starts moves to a screen.
	/// </summary>
	private int stat = 10000;
	/// <summary>
	/// bLerp runs the camera fly-in in Update, oGUI shows the top bar, sideGuiOn swaps the menu
	/// window for the in-match panel, and camOnTarget makes the arrival actions run once per
	/// fly-in.
	/// </summary>
	private bool bLerp, oGUI, sideGuiOn, camOnTarget;
	
	/// <summary>
	/// Character limit passed to every text and password field drawn here.
	/// </summary>
	private int maxLenghtType = 30;
	/// <summary>
	/// Shared by every scroll view in this class. SwitchStatM resets it to zero on each screen
	/// change so a new screen does not open scrolled, and Update adds touch drag to it.
	/// </summary>
	private Vector2 scrollPosition;	
	private Texture[] arrayArmy;
	private Texture[] worlds;
	/// <summary>
	/// One camera position per army pair, filled in Start. cameArmy is moved to
	/// kingsTarget[indexSpecies] so the render shows that army's kings.
	/// </summary>
	private Vector3[] kingsTarget;
	private int initialSelectedSide;
	private int indexTargetCamAnd;
	private int indexTargetCam;
	private int checkMsgInterval;
	private int indexLabelSide;
	private int indexStringWB;
	private Vector3[] backCamera;
	private ArrayList creds;
	
	
	
	#region Init
	
	SwitchAspect switchAsp;
	
	/// <summary>
	/// Casts a ray up to 1000 units from the current raycast camera through the first touch, or
	/// through the mouse when there is no touch. It returns whether something was hit and leaves
	/// the result in the public hit field. selRaycastCam is cameraSide in the 3D view and
	/// cameraTop2D after SwitchStatM(sidegui5), so the ray follows whichever view is active.
	/// </summary>
	public bool doRaycast()
	{
		Vector3 pointerPosition;
		
		if(Input.touchCount > 0)
			pointerPosition = Input.GetTouch(0).position;
		else
			pointerPosition = Input.mousePosition;
		
		return Physics.Raycast(selRaycastCam.camera.ScreenPointToRay(pointerPosition), out hit, 1000f);
	}
	
	/// <summary>
	/// Caches scene objects and components that Start, Update and the GUI rely on. The named
	/// objects must exist in the scene, because each Find result is dereferenced at once. It also
	/// sizes the army arrays and scales every skin font to the current screen height.
	/// </summary>
	private void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// The army textures come in pairs, one per colour, so the count of targets and labels is
		// half the texture count. For example, 6 textures give 3 targets and 3 labels.
		arrayArmy = Resources.LoadAll<Texture>("ARMY");
		kingsTarget  = new Vector3[arrayArmy.Length / 2];
		speciesSelected = new string[kingsTarget.Length];
		
		worlds = Resources.LoadAll<Texture>("WORLDS");
		// Holds the value column beside statInfo's labels, so it is given the same length.
		statInfo2 = new string[statInfo.Length];
		
		cameras = GameObject.Find("Cameras");
		cameraSide = cameras.transform.Find("CameraSide").gameObject;
		cameraTop = cameras.transform.Find("CameraTop").gameObject;		
		cameraSide2D = cameras.transform.Find ("CameraSideRev").gameObject;
		cameraTop2D = cameras.transform.Find ("CameraTopRev").gameObject;
		
		cameArmy = cameras.transform.Find("CameraArmyMenu").camera;
		
		cameraPath = GameObject.Find("CameraPathMenu");
		
		particlesInstance = GameObject.Find("ParticlesInstance");
		
		targetCamera[0] = GameObject.Find("TargetCameraW").transform;
		targetCamera[1] = GameObject.Find("TargetCameraB").transform;
		targetCamera[2] = GameObject.Find("Scacchiera").transform;
		
		targetCamAnd[0] = GameObject.Find("TargetAndreaW").transform;
		targetCamAnd[1] = GameObject.Find("TargetAndreaB").transform;
		
		nebbia = GameObject.Find ("ParticleSnow");
		nebbia2 = GameObject.Find ("ParticleSnowServo");
		
		sysMain = GameObject.Find ("zSystem").GetComponent<SystemaScript> ();
		
		chessPur = GetComponent<ChessPurchase> ();
		allAndMore = GetComponent<AllAndMore> ();
		
		selCamSide = cameraSide;
		selRaycastCam = cameraSide;
		
		getPref = GetComponent<GetPref>();
		setPref = GetComponent<SetPref>();
		popGUI = GetComponent<PopGUI>();
		
		friendRandom = new string[2];
		
		boardInit = GetComponent<BoardInit>();
		
		switchAsp = GetComponent<SwitchAspect>();
		particlesInstance.SetActive(false);		
		// One percent of the screen width and height. Many Rect placements below scale by these
		// values.
		percWidth = Screen.width * 0.01f; 
		percHeight = Screen.height * 0.01f;	
		
		// Font size is 3.5% of the screen height, rounded up. A 1080-pixel-high screen gives 10.8
		// * 3.5 = 37.8, so 38. Every built-in and custom style gets the same size so all text
		// matches.
		mSkinAND.label.fontSize = Mathf.CeilToInt(percHeight * 3.5f);
		mSkinAND.box.fontSize = mSkinAND.label.fontSize;
		mSkinAND.toggle.fontSize = mSkinAND.label.fontSize;
		mSkinAND.textField.fontSize = mSkinAND.label.fontSize;
		mSkinAND.textArea.fontSize = mSkinAND.label.fontSize;
		mSkinAND.button.fontSize = mSkinAND.label.fontSize;
		
		for(int i = 0; i < mSkinAND.customStyles.Length;i++)
		{
			mSkinAND.customStyles[i].fontSize = mSkinAND.label.fontSize;
		}
		
		// One slot per camera target; Start fills it with each target's starting position.
		backCamera = new Vector3[targetCamera.Length]; 	
		
		allKings = new GameObject("AllKings");
	}
	
	/// <summary>
	/// Runs after every Awake, so the components cached there are ready. It loads preferences, lets
	/// BoardInit finish its setup, leaves only the side camera enabled, and picks a layout from the
	/// aspect ratio. It then builds the king display and the labels and chooses the first screen.
	/// </summary>
	private void Start()
	{
		getPref.GetPP();
		
		boardInit.LateAwake();
		
		cameraTop.camera.enabled = false;
		cameraSide2D.camera.enabled = false;
		cameraTop2D.camera.enabled = false; 		
		
		// percWidth / percHeight equals width / height. For example, 1024x768 gives 1.333 and
		// picks layout 43, while 1920x1080 gives 1.777 and picks 169. The upper bound is
		// exclusive, so 2560x1600 (exactly 1.6) also picks 169.
		if(percWidth / percHeight >= 1.3f && percWidth / percHeight < 1.6f)
			switchAsp.Set(43);		
		else 
			switchAsp.Set(169);
			
		float start = -3f;
		float offset1 = 1000.5f;
		float height = 1000f;
		int len = 0;
		int len2 = 0;
		string typeOfSpecies = "king";
		
		for(int i = 0; i < targetCamera.Length; i++)
			backCamera[i] = targetCamera[i].position;
		
		
		// Bubble sort of arrayArmy by the digit at the start of each texture name. sizeNuova
		// records where the last swap happened, so the next pass stops there, and the loop ends
		// after a pass with no swap. For example, names 2X,1Y,1Z become 1Y,1Z,2X after the first
		// pass, and a second pass without swaps ends the loop. Equal digits are never swapped, so
		// textures with the same digit keep their load order.
		Texture aux = null;
        int count;
        int sizeTmp = arrayArmy.Length;
        int sizeNuova = arrayArmy.Length;
        do
        {
            count = 0;
            for (int i = 0; i < sizeTmp - 1; i++)
            {
                // int.Parse throws if a texture name does not begin with a digit, so every ARMY
                // texture name needs a leading digit.
                if(int.Parse(arrayArmy[i].name.Substring(0, 1)) > int.Parse(arrayArmy[i + 1].name.Substring(0, 1)))
                {
					aux = arrayArmy[i];
					arrayArmy[i] = arrayArmy[i + 1];
					arrayArmy[i + 1] = aux;
					
                    count = 1;
                    sizeNuova = i + 1;
				}
            }
            sizeTmp = sizeNuova;
        }
        while (count == 1);
        
		for(int i = 0; i < arrayArmy.Length; i++)
		{
			// The name after the leading digit is used both as the resource folder and as the
			// prefab prefix. For example, texture "1Xy" loads "ARMY/Xy/Xyking". The instance is
			// renamed to that name plus "king", which is what the later Find calls look up. Those
			// calls search for "W" or "B" plus IntToLetter(index) plus "king", so the stripped
			// names must follow that form.
			GameObject g = Instantiate(Resources.Load<GameObject>("ARMY/"+ arrayArmy[i].name.Substring(1) + "/"+ arrayArmy[i].name.Substring(1) + typeOfSpecies)) as GameObject;
			g.transform.parent = allKings.transform;
			
			// Marks the first texture of each pair (i = 0, 2, 4…) and records one camera target
			// per pair. With the starting values, i = 0 gives target (999, 1001.9, 900) and king
			// (1000.5, 1000, 1000). i = 1 gives king (997.5, 1000, 1000), and offset1 then becomes
			// 1100.5 for the next pair. All kings stand at z 1000, where state 30 puts them back.
			if(i == len)
			{
				len += 2;			
				kingsTarget[len2] = new Vector3(offset1 - 1.5f, 1001.9f, 900);			
				g.transform.position = new Vector3(offset1, 1000f, height);
				len2 ++;
			}
			else
			{
				g.transform.position = new Vector3(offset1 + start, 1000f, height);
				offset1 += 100f;
			}
			
			g.transform.eulerAngles = new Vector3(0, 180, 0);
			g.name = arrayArmy[i].name.Substring(1) + typeOfSpecies;
		}
		
		// Points the army camera at the first pair chosen by indexSpecies before any screen is
		// shown.
		cameArmy.transform.position = kingsTarget[indexSpecies];
		
		// Must be allocated before SwitchLang, which fills its three slots.
		stringButBuy = new string[3];
		
		SwitchLang();

		creds = Credits();
		
		// A stored email starts the same AllAndMore coroutine the email sign-in button uses;
		// without one, the login screen opens.
		if(sysMain.ppScript.GetString ("player_email", false) != string.Empty)
			StartCoroutine(allAndMore.Set(0));			
		else		
			SwitchStatM(s.login0);
	}
	
	#endregion
	
	#region OnGui
	
	/// <summary>
	/// Unity calls this several times per frame (layout, input and repaint events), so each screen
	/// draws its widgets and reacts to clicks in the same pass. The skin is set on every call
	/// because GUI.skin does not carry over between OnGUI calls. The menu window and the in-match
	/// side panel never draw together.
	/// </summary>
	void OnGUI()
	{	
		sysMain.sysGui.GuiEnabling ();
		
		GUI.skin = mSkinAND;
		
		if(oGUI)
			OtherGUI();
				
		if(!sideGuiOn)
			DrawWindow();
		else
			SideGUI();

		// The army camera is rendered by hand only on the repaint event, so it renders once per
		// frame rather than once per GUI event. It is skipped while a network load runs.
		if(Event.current.type == EventType.Repaint && cameArmyOn && !sysMain.networkScript.isLoading)
		{
			cameArmy.Render();
		}			
	}
	
	#endregion
	
	/// <summary>
	/// Top bar for the menu screens. The else-if chain lets only one button act per event. Guests
	/// have no home screen, so Home takes them to army selection instead.
	/// </summary>
	private void OtherGUI()
	{
		if(GUI.Button(rectHome, sysMain.langScript.Translate("home")))
		{
			if(guestBool == false)
			{
				SwitchStatM(s.challenge1);
				timerCheckMsg = 1000;
			}			
            else
            {
                SwitchStatM(s.play30);
			}
		    
            if(boolSound)
                MasterAudio.FireCustomEvent("ClickOK");
		}
		else if(GUI.Button(rectShop, store))
		{
			SwitchStatM(s.shop10);

			if(boolSound)
				MasterAudio.FireCustomEvent("ClickOK");
		}
		else if(GUI.Button(rectSettings, settings))
		{
			SwitchStatM(s.settings2);
			
			if(boolSound)
				MasterAudio.FireCustomEvent("ClickOK");
		}
		else if(GUI.Button(rectStats, stats))
		{
			SwitchStatM(s.statistics9);
			
			if(boolSound)
				MasterAudio.FireCustomEvent("ClickOK");
		}
	}
	
	#region Update
	
	/// <summary>
	/// Per-frame work that does not depend on GUI events: input scrolling, audio volume, turn-label
	/// flips, the match-start camera move, per-screen index upkeep and click sounds for the shared
	/// confirm dialog.
	/// </summary>
	private void Update()
	{
		// Dragging a finger scrolls whichever scroll view is on screen, since all of them share
		// scrollPosition.
		if(Input.touchCount > 0)
		{
			scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
		}
		
		// Applied every frame, so a change to boolMusic in settings takes effect on the next
		// frame. Music plays at 0.3 volume or is muted.
		if(boolMusic)
			MasterAudio.PlaylistMasterVolume = 0.3f;
		else
			MasterAudio.PlaylistMasterVolume = 0;
 		
		
		// moving changes elsewhere when a move is made. The flip of indexLabelSide (0 to 1 or
		// back) waits until the move animation ends, because tmpMoving is only updated then and
		// the comparison repeats every frame until it is.
		if(moving != tmpMoving)
		{
			if(!boardInit.waitForAnimationMove)
			{
				tmpMoving = moving;
				
				if(indexLabelSide > 0)
					indexLabelSide = 0;
				else
					indexLabelSide = 1;				
			}
		}
		
		// Moves the side camera toward the side's target at 40 units per second. When it arrives,
		// the board, particles and fog are switched once, guarded by camOnTarget.
		if(bLerp)
		{
			// MoveTowards never passes the target, so the camera reaches exactly the target
			// position and this check succeeds on a later frame. Nothing resets camOnTarget here;
			// SwitchStatM clears it on the challenge1 and play30 screens so the next match flies
			// in again.
			if(selCamSide.transform.position == targetCamAnd[indexTargetCamAnd].position && !camOnTarget)
			{
				camOnTarget = true;
				boardInit.enabled = true;
				particlesInstance.SetActive(true);
				nebbia.SetActive (false);
				nebbia2.SetActive (false);
			}

			if(!camOnTarget)
			{
				selCamSide.transform.position = Vector3.MoveTowards(selCamSide.transform.position, targetCamAnd[indexTargetCamAnd].position, 40 * Time.deltaTime);
				selCamSide.transform.LookAt(targetCamera[indexTargetCam].position);
			}
		}
		
		// Keeps the side caption in step with the white/black toggles: 0 for white, 1 for black.
		if(stat == s.play31)
		{
			if(mToggleFirst)
				indexStringWB = 0;
			else
				indexStringWB = 1;			
		}	
		else if(stat == s.play32)
		{
			// The world arrows change indexWorlds without limits; this clamp keeps it between 0
			// and worlds.Length - 1, so pressing an arrow at either end has no lasting effect.
			indexWorlds = Mathf.Clamp(indexWorlds, 0 , worlds.Length - 1);			
		}		
		
		// Flags set by the shared dialog code are read and cleared here, so each confirm or cancel
		// plays one sound. If both are set in the same frame, confirm wins and cancel waits for
		// the next frame.
		if(sysMain.sysGui.boolConfirm)
		{
			sysMain.sysGui.boolConfirm = false;			
			if(boolSound)
				MasterAudio.FireCustomEvent("ClickOK");
		}
		else if(sysMain.sysGui.boolCancel)
		{
			sysMain.sysGui.boolCancel = false;	
			if(boolSound)
				MasterAudio.FireCustomEvent("ClickCancel");
		}
	}
	
	#endregion
	
	#region GUI
	
	[HideInInspector]
	public Rect mWindowRect, rectAbb, rectReplay, rectSave, rectSideBox;
	[HideInInspector]
	public Rect chButtonQuestion, chLabelComplete, chButtonComplete;
	[HideInInspector]
	public Rect rectShop, rectSettings, rectCredits, rectLanguage, rectSwitchCam, rectSideBoxL, rectSideBoxR;
	[HideInInspector]
	public Rect scrollRect;
	[HideInInspector]
	public Rect mainRectBox, userFieldLogin, passFieldLogin, buttonLogin, 
				buttonLoginF, buttonGuest, rChangeName, chButtonPlay, backButton, 
				toggleSoundFX, toggleBackSound, horizontalSliderRect, settingsTextArea, friendsList;

    [HideInInspector]
    public Rect chLabelAnswer, chButton, chButtonAnswer, scrollRectCh;

    [HideInInspector]
    public Rect srollRectStat, rectButtonPlay, rectButtonBack, rectStats, rectResumeBox, rectBoxImage, rectSuggestF;
	[HideInInspector]
	public Rect rectArrowDx, rectArrowSx, rectPedonW, rectPedonB, rectResume, rectPlayNew, rectBoxStatistics;

	[HideInInspector]
	public Rect buttonNickBack, rectBackResume, def, rectMyFriend, rectIconA, rectIconD, rectHome;
    [HideInInspector]
    public Rect buttonBckList, chSTButton, chSTBox, chSTButtonBack, rectStatBack, rectBoxStat, scrollRectSett, buttonNickName, buttonMail, buttonSignBack, boxSign, buttonModPsw;
    [HideInInspector]
    public Rect rectButtonNext, rectButtonBackNext, scrollRectFrList;
    [HideInInspector]
    public Rect rectButtonNextp, rectButtonBackNextp, scrollRectChSelect;

	[HideInInspector]
	public Rect boxChangeName, boxNickName, textNickName;	
	
	/// <summary>
	/// Placeholder text shown in the sign-in fields until the user types over it.
	/// </summary>
	private string pswContent = "Password";
	private string emailContent = "Email";
	
	[HideInInspector]
	public BoardInit boardInit;
	[HideInInspector]
	public GetPref getPref;
	[HideInInspector]
	public SetPref setPref;
	[HideInInspector]
	public PopGUI popGUI;
	[HideInInspector]
	public SystemaScript sysMain;
	
	[HideInInspector]
	public ChessPurchase chessPur;
	[HideInInspector]
	public AllAndMore allAndMore;
	
	[HideInInspector]
	public string changePassword;	
	[HideInInspector]
	public int indexSpecies;
	[HideInInspector]
	public int lastIntCoroutine;

	/// <summary>
	/// Index into worlds for the world-selection screen, bounded by the clamp in Update.
	/// </summary>
	private int indexWorlds;	
	[HideInInspector]
	public int indexButBuy;
	private int armyUnlocked;
	/// <summary>
	/// Custom style index for the Play/Buy button. ChkButtonBuy sets it to 12 for an unlocked army
	/// and 13 for a locked one, and the Play handler treats 12 as unlocked.
	/// </summary>
	[HideInInspector]
	public int indexCustomBuy = 12;
	[HideInInspector]
	public int countMyTurn;
	[HideInInspector]
	public int countTheirTurn;
	[HideInInspector]
	public int countInProgress;		
	[HideInInspector]
	public string playerStatus;	
	[HideInInspector]
	public string statusMsg = "1";
	[HideInInspector]
	public string msgSendTo;	
	[HideInInspector]
	public string myEnemyName;	
	[HideInInspector]
	public string networkID;
	[HideInInspector]
	public string networkFrom;
	[HideInInspector]
	public string networkTo;
	[HideInInspector]
	public string networkTitle;	
	[HideInInspector]
	public string myID;	
	[HideInInspector]
	public string myEnemyID;
	[HideInInspector]
	public string changeUsername = "";	
	[HideInInspector]
	public string idMsg;
	[HideInInspector]
	public string findFriend;
	
	[HideInInspector]
	public string[] statInfo2;	
	/// <summary>
	/// One entry per army; an entry of "1" means that army is unlocked. ChkButtonBuy indexes it
	/// with indexSpecies, so it needs an entry for every army index.
	/// </summary>
	[HideInInspector]
	public string[] ArmyUnlockedSplit;
	[HideInInspector]
	public string[] friendRandom;
	
	[HideInInspector]
	public UnityEngine.Camera cameArmy;
	
	[HideInInspector]
	public bool boolMusic;
	[HideInInspector]
	public bool boolSound;
	[HideInInspector]
	public bool noAds;
	[HideInInspector]
	public bool likedUs;
	[HideInInspector]
	public bool achievement;
	/// <summary>
	/// True for white and false for black. The two pawn toggles on the side screen both read and
	/// write this one value.
	/// </summary>
	[HideInInspector] 
	public bool mToggleFirst = true;
	[HideInInspector]
	public bool challenge;
	[HideInInspector]
	public bool guestBool;
	[HideInInspector]
	private bool cameArmyOn;
	private bool okFromSuggestFriend;
	/// <summary>
	/// Set when the side screen moves the white king onto the black king's spot;
	/// SwitchStatM(play30) uses it to move the white kings back.
	/// </summary>
	private bool flagSwitchPos;
	/// <summary>
	/// Set when the local player answers a challenge whose white or black army slot holds "VUOTO".
	/// The Play button on the race screen then fills that colour's species and skips straight to
	/// the match.
	/// </summary>
	private bool rispostaAllaPrimaW;
	private bool rispostaAllaPrimaB;
	[HideInInspector]
	public bool compl;
	
	[HideInInspector]
	public int countPate;
	[HideInInspector]
	public int countLose;
	[HideInInspector]
	public int countWin;
	
	/// <summary>
	/// Draws the window for the screen in stat and handles its clicks. Each branch sets up its own
	/// group and, where needed, a scroll view, then places Rects whose y values are often worked
	/// out from earlier rows, so rows stack in order. Navigation always goes through SwitchStatM,
	/// which also switches cameras and flags.
	/// </summary>
	void DrawWindow()
	{
		
		if(stat == s.login0)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				GUI.Box(mainRectBox, fbLogin);
				
				if(GUI.Button(buttonLoginF, facebookString, mSkinAND.customStyles[7]))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");
					
					sysMain.FacebookLogin(gameObject);
				}
                else if (GUI.Button(buttonMail, emailString, mSkinAND.customStyles[8]))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");

					SwitchStatM(s.SignIn6);
				}
                else if (GUI.Button(buttonModPsw, resetPsw, mSkinAND.customStyles[9]))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");
					
					SwitchStatM(s.remindPass13);
				}				
                else if (GUI.Button(buttonGuest, "Guest", mSkinAND.customStyles[9]))
                {
                    SwitchStatM(s.play30);
                    guestBool = true;
                }

			}GUI.EndGroup();
		}
		else if(stat == s.challenge1)
		{
			timerCheckMsg += Time.deltaTime;
			
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{				
				//Draw Button
                
				scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, scrollRectCh, true, false);
				{
                    if (GUI.Button(chButtonPlay, newSingleBat))
					{
						if(boolSound)
							MasterAudio.FireCustomEvent("ClickOK");

						// A non-empty playerStatus means a single-player game can be resumed, so
						// the resume screen is offered first.
						if(playerStatus != string.Empty)
							SwitchStatM(s.resume8);
						else
							SwitchStatM(s.play30);
					}
					
                    else if (GUI.Button(chButton, newMultiBat))
					{
						if(boolSound)
							MasterAudio.FireCustomEvent("ClickOK");
						
						SwitchStatM(s.challengeSelect7);
					}

					// checkMsgInterval starts at 0 and timerCheckMsg is set to 1000 when returning home, so the
					// first frame polls at once. After that, polling happens every 300 s of time
					// spent on this screen.
					if(timerCheckMsg > checkMsgInterval)
					{
						checkMsgInterval = 300;
						timerCheckMsg = 0;

						StartCoroutine(allAndMore.Set(3));
					}

					if(countInProgress > 0)
					{
						//Messages From Player
                        GUI.Label(chLabelAnswer, matchesInProgress);

						if(countMyTurn > 0)
						{
							// One row per game where it is the local player's turn. msgTo column 8
							// is shown as the opponent name, column 0 is the message id and column
							// 1 holds the army/side data.
							for(int i = 0; i < countMyTurn; i++)
							{                            
                                // Rows stack under the label. For example, with the label ending
                                // at 100 and rows 50 high, row 2 starts at 200. The icon sits 1%
                                // of the window height lower, inside the row.
                                chButtonAnswer.y = chLabelAnswer.yMax + chButtonAnswer.height * i;
                                rectIconA.y = chButtonAnswer.y + mWindowRect.height * 0.01f;
                                
								GUI.Button(rectIconA, string.Empty, mSkinAND.customStyles[16]);
                                if (GUI.Button(chButtonAnswer, sysMain.networkScript.msgTo[i, 8] + "\n" + sysMain.langScript.Translate("yourturn"), mSkinAND.textField))
                                {
									if(boolSound)
										MasterAudio.FireCustomEvent("ClickOK");
									
									myEnemyName = sysMain.networkScript.msgTo[i, 8].ToString();
									idMsg = sysMain.networkScript.msgTo[i, 0];
                                    // Type 1 marks a network game for BoardInit, and idNetworkMsg
                                    // tells it which msgTo row to use.
                                    boardInit.tipeOfGame = 1;
									boardInit.idNetworkMsg = i;
									
									// Column 1 splits on '_' into at least two parts: a "VUOTO"
									// first part sends the player to choose the white army, a
									// "VUOTO" second part to choose the black army. Otherwise both
									// armies are set and the match opens directly.
									string[] flagArmy = sysMain.networkScript.msgTo[i, 1].Split('_');
									
									if(flagArmy[0] == "VUOTO")
									{
										rispostaAllaPrimaW = true;
										SwitchStatM(s.play30);
									}
									else if(flagArmy[1] == "VUOTO")
									{
										rispostaAllaPrimaB = true;
										SwitchStatM(s.play30);
									}
									else
									{
										SwitchStatM(s.sidegui4);
									}
									
		                            challenge = true;
									
		                            // The same column is also split on ':'; its first part is
		                            // compared with myID to decide the local side.
		                            string[] split = sysMain.networkScript.msgTo[i, 1].Split(':');

		                            // Matching myID, or an empty white slot to fill, puts the local
		                            // player on side 1 with camera target 0; otherwise side -1 with target 1.
		                            if (split[0] == myID || flagArmy[0] == "VUOTO")
		                            {
		                                indexTargetCamAnd = indexTargetCam = 0;
		                                boardInit.initialSelectedSide = 1;
		                            }
		                            else
		                            {
		                                indexTargetCamAnd = indexTargetCam = 1;
		                                boardInit.initialSelectedSide = -1;
		                            }									
								}
							}
						}
                        if (countTheirTurn > 0)
						{
							for(int i = 0; i < countTheirTurn; i++)
							{	
                                // Waiting-for-opponent rows begin after all countMyTurn answer rows.
                                chButtonQuestion.y = chLabelAnswer.yMax + chButtonAnswer.height * countMyTurn + chButtonQuestion.height * i;
                                
                                rectIconD.y = chButtonQuestion.y + mWindowRect.height * 0.01f;
                                
								GUI.Button(rectIconD, string.Empty, mSkinAND.customStyles[17]);
                                if (GUI.Button(chButtonQuestion, sysMain.networkScript.msgFrom[i, 8] + "\n" + sysMain.langScript.Translate("enemyturn"), mSkinAND.textField))
								{
									if(boolSound)
										MasterAudio.FireCustomEvent("ClickOK");
									
									popGUI.Set(pop.waitAnswer);	
								}
							}
						}						
					}
					else
					{
					//Show not Messages
						GUI.Label(chLabelAnswer, noMatches);
					}
					
					//Match Completed
					if(countLose > 0 || countPate > 0 || countWin > 0)
					{
						if(compl)
						{
		                    chLabelComplete.y = chLabelAnswer.yMax + chButtonAnswer.height * countMyTurn + chButtonQuestion.height * countTheirTurn + mWindowRect.height * 0.02f;
							
		                    GUI.Label(chLabelComplete, sysMain.langScript.Translate("matchcompleted")); 

							int indexStringComp = 0;
							
							// msgTo has ten columns, so Length / 10 is its row count. For games in
							// msgTo, code "2" in the third '_' part is shown as a loss, "3" as a
							// win and "4" as a draw. Column 1 therefore needs at least three
							// '_'-separated parts for every row.
							for(int i = 0; i < sysMain.networkScript.msgTo.Length / 10; i++)
							{
								// indexStringComp counts only rows actually drawn, so games
								// without a result code leave no gap in the list.
								chButtonComplete.y = chLabelComplete.yMax + chButtonComplete.height * indexStringComp;

								string[] flagWhoWin = sysMain.networkScript.msgTo[i, 1].Split('_');
								
								if(flagWhoWin[2] == "2")
								{
									GUI.Box(chButtonComplete, sysMain.networkScript.msgTo[i, 8] + " : " + sysMain.langScript.Translate("completedlose"), mSkinAND.textField);	
									indexStringComp++;
								}
								else if(flagWhoWin[2] == "3")
								{
									GUI.Box(chButtonComplete, sysMain.networkScript.msgTo[i, 8] + " : " + sysMain.langScript.Translate("completedwin"), mSkinAND.textField);	
									indexStringComp++;
								}								
								else if(flagWhoWin[2] == "4")
								{
									GUI.Box(chButtonComplete, sysMain.networkScript.msgTo[i, 8] + " : " + sysMain.langScript.Translate("completedpate"), mSkinAND.textField);	
									indexStringComp++;
								}
							}


							// For games in msgFrom the first two codes are read the other way
							// round: "2" is shown as a win and "3" as a loss, while "4" is still a
							// draw.
							for(int i = 0; i < sysMain.networkScript.msgFrom.Length / 10; i++)
							{
								chButtonComplete.y = chLabelComplete.yMax + chButtonComplete.height * indexStringComp;
								
								string[] flagWhoWin = sysMain.networkScript.msgFrom[i, 1].Split('_');
								
								if(flagWhoWin[2] == "2")
								{									
									GUI.Box(chButtonComplete, sysMain.networkScript.msgFrom[i, 8] + " : " + sysMain.langScript.Translate("completedwin"), mSkinAND.textField);
									indexStringComp++;
								}
								else if(flagWhoWin[2] == "3")
								{
									GUI.Box(chButtonComplete, sysMain.networkScript.msgFrom[i, 8] + " : " + sysMain.langScript.Translate("completedlose"), mSkinAND.textField);
									indexStringComp++;
								}
								else if(flagWhoWin[2] == "4")
								{
									GUI.Box(chButtonComplete, sysMain.networkScript.msgFrom[i, 8] + " : " + sysMain.langScript.Translate("completedpate"), mSkinAND.textField);	
									indexStringComp++;
								}
							}						
						}
					}
					
				}GUI.EndScrollView();	
			}GUI.EndGroup();
		}		
		else if(stat == s.settings2)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, scrollRectSett, true, false);
			
			// The values before the widgets below run are kept so preferences are saved only when
			// a toggle or the slider actually changes.
			bool tmp = boolMusic;
			bool tmp2 = boolSound;
			float tmpsldr = mSliderValue;
			
			// Registered players get a nickname field and button; the language and credits buttons
			// sit under the change button. Guests have no nickname row, so those buttons move up
			// under the slider and the scroll area is shorter (30 instead of 50 units of
			// perWindowHeight).
			if(!guestBool)
			{
				rectLanguage.y = rChangeName.yMax + switchAsp.mainMarginH * 2;			
				rectCredits.y = rectLanguage.yMax + switchAsp.mainMarginH * 2;			
				
				backButton.y = rectCredits.yMax + switchAsp.mainMarginH;
				
				scrollRectSett = new Rect(scrollRect.xMin, scrollRect.yMin, scrollRect.width, scrollRect.height + switchAsp.perWindowHeight * 50);
				
				changeUsername = GUI.TextField(boxChangeName, changeUsername, maxLenghtType);
				if(GUI.Button(rChangeName, changeString))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");
					
					// A nickname needs at least four characters; shorter input is ignored without
					// a message.
					if(changeUsername.Length > 3)
					{
						StartCoroutine(allAndMore.Set(6));
					}
				}
			}
			else
			{
				rectLanguage.y = horizontalSliderRect.yMax + switchAsp.mainMarginH * 2;			
				rectCredits.y = rectLanguage.yMax + switchAsp.mainMarginH * 2;
				
				backButton.y = rectCredits.yMax + switchAsp.mainMarginH;
				
				scrollRectSett = new Rect(scrollRect.xMin, scrollRect.yMin, scrollRect.width, scrollRect.height + switchAsp.perWindowHeight * 30);
			}

			// Moves to the next language, then refreshes every cached label, since the screens
			// draw stored strings rather than translating each frame. SwitchLang also resets the
			// friend search text to its translated prompt.
			if(GUI.Button(rectLanguage, sysMain.langScript.Translate("langName")))
			{
				sysMain.langScript.NextLanguage();				
				SwitchLang();				
			}
			else if(GUI.Button(rectCredits, credits))
			{
				SwitchStatM(s.credits14);
				
				if(boolSound)
					MasterAudio.FireCustomEvent("ClickOK");
			}						
			else if(GUI.Button(backButton, stringBack))
            {
				if(boolSound)
					MasterAudio.FireCustomEvent("ClickCancel");
				
				if(guestBool)
					SwitchStatM(s.play30);
				else
                	SwitchStatM(s.challenge1);
			}
			
			boolSound = GUI.Toggle(toggleSoundFX, boolSound, string.Empty);			
			boolMusic = GUI.Toggle(toggleBackSound, boolMusic, string.Empty, mSkinAND.customStyles[15]);			
			// The slider runs from 1.0 to 6.0 and the label index is its ceiling minus one. For
			// example, 1.0 gives 0, 1.2 gives 1, 5.1 gives 5 and 6.0 gives 5, so the six
			// difficulty names cover the range.
			GUI.Box(settingsTextArea, difficulty + "\n" + levelDiffSelected[Mathf.CeilToInt(mSliderValue) - 1]);			
			mSliderValue = GUI.HorizontalSlider(horizontalSliderRect, mSliderValue, 1.0f, 6.0f);	
			
			if(tmp != boolMusic || tmp2 != boolSound || tmpsldr != mSliderValue)
			{
				// Code 2 is passed to SetPP after a change to music, sound or difficulty.
				setPref.SetPP(2);	
			}
			
			GUI.EndScrollView();
			GUI.EndGroup();
		}		
		else if(stat == s.play30)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				GUI.Box(mainRectBox, selRace + "\n" + speciesSelected[indexSpecies]);
				GUI.Box(rectBoxImage, string.Empty);
				
				// Must run before the Play button below, because it sets the button's caption
				// index and style for the army currently shown.
				ChkButtonBuy();

				// Re-applied on every pass so the army camera follows the arrow buttons at once.
				cameArmy.transform.position = kingsTarget[indexSpecies];
				
                // The arrows wrap around. With three armies, index 2 plus right gives 0, and 0
                // plus left gives 2.
                if (GUI.Button(rectArrowDx, string.Empty, mSkinAND.customStyles[2]))
				{
					indexSpecies ++;
					
					if(indexSpecies > kingsTarget.Length - 1)
						indexSpecies = 0;
				}
                else if (GUI.Button(rectArrowSx, string.Empty, mSkinAND.customStyles[3]))
				{
					indexSpecies --;
					
					if(indexSpecies < 0)
						indexSpecies = kingsTarget.Length - 1;
				}
				else if(GUI.Button(rectButtonPlay, stringButBuy[indexButBuy], mSkinAND.customStyles[indexCustomBuy]))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");
					
					// Answering a challenge with an empty army slot fills only that colour's
					// species and goes straight to the match, skipping the side and world screens.
					if(rispostaAllaPrimaB)
					{
						boardInit.speciesB = IntToLetter(indexSpecies);
				    	SwitchStatM(s.sidegui4);
					}
					else if(rispostaAllaPrimaW)
					{
						boardInit.speciesW = IntToLetter(indexSpecies);
				    	SwitchStatM(s.sidegui4);						
					}
					else if(indexCustomBuy == 12)
						SwitchStatM(s.play31);
					else
					{
						if(!guestBool)
							popGUI.Set(pop.buyArmy);
						else
							popGUI.Set(pop.accountGuest);
					}
				}				
                else if (GUI.Button(rectButtonBack, stringBack))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickCancel");
					
					// A challenge flow goes back to opponent selection. Otherwise guests return to
					// login and registered players to the home screen.
					if(challenge)
					{
						challenge = false;
						SwitchStatM(s.challengeSelect7);
					}
					else
					{
						if(guestBool)
							SwitchStatM(s.login0);
						else
							SwitchStatM(s.challenge1);
					}
				}					
			}GUI.EndGroup();
		}		
		else if(stat == s.play31)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				GUI.Box(mainRectBox, selectSide + "\n" + stringWB[indexStringWB]);
				
				// The black toggle is drawn with the inverted value and its result is inverted
				// back, so the two toggles act as one choice between white and black.
				mToggleFirst = GUI.Toggle(rectPedonW, mToggleFirst, string.Empty, mSkinAND.customStyles[4]);
				mToggleFirst = !GUI.Toggle(rectPedonB, !mToggleFirst, string.Empty, mSkinAND.customStyles[5]);
				
				// SwitchStatM(play31) moved the white king onto the black king's position, so
				// showing only the chosen colour's king makes the preview show that side in one
				// place.
				if(mToggleFirst)
				{				
					allKings.transform.Find("W" + IntToLetter(indexSpecies) + "king").gameObject.SetActive (true);
					allKings.transform.Find("B" + IntToLetter(indexSpecies) + "king").gameObject.SetActive (false);
				}
				else
				{
					allKings.transform.Find("W" + IntToLetter(indexSpecies) + "king").gameObject.SetActive (false);
					allKings.transform.Find("B" + IntToLetter(indexSpecies) + "king").gameObject.SetActive (true);
				}
				
                if (GUI.Button(rectButtonNext, next))
				{
					if(boolSound) 
						MasterAudio.FireCustomEvent("ClickOK");
					
	                SwitchStatM(s.play32);
	                
	                // Black: the local player starts on side -1 and the camera heads for target 1.
	                // In a challenge the game becomes a network game and coroutine 4 starts; for
	                // white in a challenge only the opponent id is passed to BoardInit.
	                if(mToggleFirst == false)
	                {
	                    boardInit.speciesB = boardInit.speciesW = IntToLetter(indexSpecies);
	                    boardInit.initialSelectedSide = -1;
	                    indexTargetCamAnd = indexTargetCam = 1;
	                    boardInit.tipeOfGame = 0;
						
						if(challenge)
						{
							boardInit.tipeOfGame = 1;
	                        StartCoroutine(allAndMore.Set(4));
						}
	                }
	                else
	                {
	                    boardInit.speciesW = boardInit.speciesB = IntToLetter(indexSpecies);
	                    boardInit.initialSelectedSide = 1;
	                    indexTargetCamAnd = indexTargetCam = 0;
	                    boardInit.tipeOfGame = 0;
						
						if(challenge)
						{
							boardInit.tipeOfGame = 1;
	                        boardInit.networkOponent = myEnemyID;
						}
	                }
					
					// Code 3 is passed to SetPP after the side and armies are chosen.
					setPref.SetPP(3);
				}
				
                else if (GUI.Button(rectButtonBackNext, stringBack))
				{
					if(boolSound) 
						MasterAudio.FireCustomEvent("ClickCancel");
					
	            	SwitchStatM(s.play30);
				}
				
			}GUI.EndGroup();
		}		
		else if(stat == s.play32)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				GUI.Box(mainRectBox, selectWorld);
				GUI.Box(rectBoxImage, worlds[indexWorlds]);
				
                if (GUI.Button(rectArrowDx, string.Empty, mSkinAND.customStyles[2]))
				{
					indexWorlds ++;
				}
                else if (GUI.Button(rectArrowSx, string.Empty, mSkinAND.customStyles[3]))
				{
					indexWorlds --;
				}
				else if(GUI.Button(rectButtonNextp, StringPlayY))
				{
					if(boolSound) 
						MasterAudio.FireCustomEvent("ClickOK");
					
					// Play acts for every world except the last index. Choosing black in a
					// challenge opens the challenged popup instead of starting the match.
					if(indexWorlds != worlds.Length - 1)
					{
						if(mToggleFirst == false && challenge == true)
						{
							popGUI.Set(pop.challenged);
						}
						else
						{
							SwitchStatM(s.sidegui4);
						}	
					}
				}
				
                else if (GUI.Button(rectButtonBackNextp, stringBack))
				{
					if(boolSound) 
						MasterAudio.FireCustomEvent("ClickCancel");
					
					SwitchStatM(s.play31);
				}
				
			}GUI.EndGroup();
		}

		else if(stat == s.SignIn6)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				GUI.Box(boxSign, insertEmail);
				// The fields start with the placeholder strings, and each keystroke replaces the
				// stored value for the next pass.
				emailContent = GUI.TextField(userFieldLogin, emailContent, maxLenghtType);
				pswContent = GUI.PasswordField(passFieldLogin, pswContent, '*', maxLenghtType, mSkinAND.customStyles[6]);
				
                if (GUI.Button(buttonLogin, stringLogin))
				{
					if(boolSound) 
						MasterAudio.FireCustomEvent("ClickOK");
					
					// The entered values are copied into the login user before starting coroutine
					// 0, so it reads them as the credentials. An address that fails CheckMail only
					// shows the invalid-mail popup.
					if(emailContent != string.Empty && CheckMail(emailContent))
					{
						sysMain.loginScript.currentUser.email = emailContent;
						sysMain.loginScript.currentUser.password = pswContent;
						
						StartCoroutine(allAndMore.Set(0));
					}
					else
						popGUI.Set(pop.invalidMail);
					
				}
                else if (GUI.Button(buttonSignBack, stringBack))
                {
                    if (boolSound)
                        MasterAudio.FireCustomEvent("ClickCancel");

                    SwitchStatM(s.login0);
                }

			}GUI.EndGroup();
		}		
		else if(stat == s.challengeSelect7)
		{
			// Reset on every pass, so a challenge starts only in the pass where a suggestion is
			// clicked.
			bool startChallenge = false;
			
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, scrollRectChSelect, true, false);
			GUI.Box(mainRectBox, selEnemy);
			findFriend = GUI.TextField(chSTBox, findFriend, maxLenghtType, mSkinAND.customStyles[14]);
			
			// Search runs only for text longer than 3 characters that changed since the last
			// search. It also waits for 3 s of accumulated frame time and no running network load.
			// lenSearched stores the length already searched.
			if(lenSearched != findFriend.Length && findFriend.Length > 3 && !sysMain.networkScript.isLoading)	
			{
				timerSearchFriend += Time.deltaTime;
				
				if(timerSearchFriend > 3f) 
				{
					timerSearchFriend = 0.0f;
					lenSearched = findFriend.Length;
					
					StartCoroutine(allAndMore.Set(5));
				}	
			}
			
            // The random, friends and back buttons are pushed below the suggestion rows.
            // friendsSuggest has three columns, so Length / 3 is its row count; the spacing uses
            // 1% of the window height twice.
            chSTButton.y = chSTBox.yMax + rectSuggestF.height * sysMain.networkScript.friendsSuggest.Length / 3 + mWindowRect.height * 0.01f * 2;
            rectMyFriend.y = chSTButton.yMax + mWindowRect.height * 0.01f * 2;
            chSTButtonBack.y = rectMyFriend.yMax + mWindowRect.height * 0.01f * 2;

			if(sysMain.networkScript.friendsSuggest.Length / 3 > 0)
			{
				for(int i = 0; i < sysMain.networkScript.friendsSuggest.Length / 3; i++)
				{
					// Column 0 is compared with myID so the player is not offered as their own
					// opponent; column 1 is the displayed name.
					if(sysMain.networkScript.friendsSuggest[i,0] != myID)
					{
                        rectSuggestF.y = chSTBox.yMax + mWindowRect.height * 0.01f * 2 + rectSuggestF.height * i;
                        
                        if (GUI.Button(rectSuggestF, sysMain.networkScript.friendsSuggest[i, 1], mSkinAND.textField))
						{
							if(boolSound)
								MasterAudio.FireCustomEvent("ClickOK");
							
							// startChallenge becomes true only if the chosen name matches no pending challenge;
							// a match shows the popup instead.
							if(countMyTurn > 0 || countTheirTurn > 0)
							{
								startChallenge = true;
								for(int j = 0; j < countMyTurn; j++)
								{
									if(sysMain.networkScript.friendsSuggest[i,1] == sysMain.networkScript.msgTo[j, 8].ToString())
									{
										popGUI.msg2Show.text =  sysMain.langScript.Translate("enemyalreadychallenged") + sysMain.networkScript.msgTo[j, 8].ToString() + "\n" + sysMain.langScript.Translate("waitAnswerFrom");
										popGUI.Set(pop.empty);
										startChallenge = false;
									}
								}
								
								for(int j = 0; j < countTheirTurn; j++)
								{
									if(sysMain.networkScript.friendsSuggest[i,1] == sysMain.networkScript.msgFrom[j, 8].ToString())
									{
										popGUI.msg2Show.text =  sysMain.langScript.Translate("enemyalreadychallenged") + sysMain.networkScript.msgFrom[j, 8].ToString() + "\n" + sysMain.langScript.Translate("waitAnswerFrom");
										popGUI.Set(pop.empty);										
										startChallenge = false;
									}
								}
							}
							else
							{
								startChallenge = true;
							}
						}
						
						if(startChallenge)
						{
							challenge = true;	
							SwitchStatM(s.play30);	
							
							// The opponent id and name are set before coroutine 10 starts, so they
							// are in place when its first step runs inside StartCoroutine.
							myEnemyID = sysMain.networkScript.friendsSuggest[i,0];
							myEnemyName = sysMain.networkScript.friendsSuggest[i,1];
							
							StartCoroutine(allAndMore.Set(10));
							// Only the clicked row starts a challenge.
							startChallenge = false;
						}		
					}
				}
			}			
            // Starts coroutine 1 and opens army selection at once, without waiting for the
            // coroutine to finish.
            if (GUI.Button(chSTButton, random))
			{
				if(boolSound)
					MasterAudio.FireCustomEvent("ClickOK");

				
				StartCoroutine(allAndMore.Set(1));
				SwitchStatM(s.play30);
			}
			else if(GUI.Button(rectMyFriend, stringFriendsList))
            {
				if(boolSound)
					MasterAudio.FireCustomEvent("ClickOK");

                
                SwitchStatM(s.friendList12);
			}
			else if(GUI.Button(chSTButtonBack, stringBack))
            {
				if(boolSound)
					MasterAudio.FireCustomEvent("ClickCancel");

                SwitchStatM(s.challenge1);
			}
			
			GUI.EndScrollView();
			GUI.EndGroup();
		}

        else if (stat == s.resume8)
        {
            GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
            {
                GUI.Box(rectResumeBox, boxResume);

                if (GUI.Button(rectResume, resume))
                {
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");

                    // Hands the saved single-player status to BoardInit before the match screen
                    // opens, so the board can rebuild from it.
                    boardInit.memStatusString = playerStatus;
                    SwitchStatM(s.sidegui4);
                }
                else if (GUI.Button(rectPlayNew, makeNew))
                {
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");

                    SwitchStatM(s.play30);
                }
                else if (GUI.Button(rectBackResume, stringBack))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickCancel");

                    SwitchStatM(s.challenge1);
				}
                
            }
            GUI.EndGroup();
        }

		else if(stat == s.statistics9)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, srollRectStat, true, false);
			{
                GUI.Box(rectBoxStatistics, stats);
				
				// Draws ten label/value rows; each row draws two boxes on the same Rect with
				// different styles, one for statInfo and one for statInfo2.
				for(int i = 0; i < 10; i++)
				{
                    rectBoxStat.y = rectBoxImage.yMin + rectBoxStat.height * i;
					
                    GUI.Box(rectBoxStat, statInfo[i], mSkinAND.customStyles[1]);
                    GUI.Box(rectBoxStat, statInfo2[i], mSkinAND.customStyles[10]);
				}

                // The back button and the scroll content height are set twelve rows below the top
                // of the image box.
                rectStatBack.y = rectBoxImage.yMin + rectBoxStat.height * 12;
                srollRectStat.height = rectBoxImage.yMin + rectBoxStat.height * 12;
				
                if (GUI.Button(rectStatBack, stringBack))
                {
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickCancel");

					if(!guestBool)
                    	SwitchStatM(s.challenge1);
					else						
						SwitchStatM(s.play30);
                }
				
			}GUI.EndScrollView();
			GUI.EndGroup();
		}
		
		else if(stat == s.shop10)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				GUI.Box(mainRectBox, sysMain.langScript.Translate("buy") + "\n" + speciesSelected[indexSpecies]);
                GUI.Box(rectBoxImage, string.Empty);
				
				cameArmy.transform.position = kingsTarget[indexSpecies];
				
				ChkButtonBuy();
				
                // Unlike army selection, the shop arrows set the index directly: right shows army
                // 2 and left shows army 1. SwitchStatM(shop10) starts at 1.
                if (GUI.Button(rectArrowDx, string.Empty, mSkinAND.customStyles[2]))
				{										
					indexSpecies = 2;
				}
                else if (GUI.Button(rectArrowSx, string.Empty, mSkinAND.customStyles[3]))
				{
					indexSpecies = 1;
				}				
                else if (GUI.Button(rectButtonPlay, stringButBuy[indexButBuy], mSkinAND.customStyles[indexCustomBuy]))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");

					// Guests get the guest-account popup; registered players get the buy popup.
					if(guestBool)
						popGUI.Set(pop.accountGuest);
					else
						popGUI.Set(pop.buyArmy);
				}
                else if (GUI.Button(rectButtonBack, stringBack))
                {
                    if (boolSound)
                        MasterAudio.FireCustomEvent("ClickCancel");

					if(guestBool)
						SwitchStatM(s.play30);					
					else
						SwitchStatM(s.challenge1);
                }
                
			}GUI.EndGroup();
		}

		else if(stat == s.chooseYourNick11)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				GUI.Box(boxNickName, insertnickname); 
				
				changeUsername = GUI.TextField(textNickName, changeUsername, maxLenghtType);
				
                if (GUI.Button(buttonNickName, oK))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");
					
					      // A nickname of four or more characters starts coroutine 6 and goes to
					      // the home screen; shorter input leaves the screen as it is.
					      if (changeUsername.Length > 3)
                          {
                              StartCoroutine(allAndMore.Set(6));
                              SwitchStatM(s.challenge1);
                          }
				}
			}
			GUI.EndGroup();
		}		
		
		else if(stat == s.friendList12)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, scrollRectFrList, true, false);
				{
					GUI.Box(boxNickName, sysMain.langScript.Translate("friendslist"));

					// friendsList has four columns, so Length / 4 is its row count; column 0 is
					// the friend's id and column 1 the name.
					if(sysMain.networkScript.friendsList.Length / 4 > 0)
					{
						for(int i = 0; i < sysMain.networkScript.friendsList.Length / 4; i++ )
						{								
                            rectSuggestF.y = boxNickName.yMax + percHeight * 2 + rectSuggestF.height * i;

                            if (GUI.Button(rectSuggestF, sysMain.networkScript.friendsList[i, 1].ToString(), mSkinAND.textField))
							{
								if(boolSound)
									MasterAudio.FireCustomEvent("ClickOK");
								
								challenge = true;	
								SwitchStatM(s.play30);	
								
								myEnemyID = sysMain.networkScript.friendsList[i,0].ToString();
								myEnemyName = sysMain.networkScript.friendsList[i,1].ToString();
								
								StartCoroutine(allAndMore.Set(10));	
							}	
						}
					}					
                    buttonBckList.y = boxNickName.yMax + percHeight * 2 + rectSuggestF.height * sysMain.networkScript.friendsList.Length / 4 + percWidth * 2;
					
                    if (GUI.Button(buttonBckList, stringBack))
                    {
                        if (boolSound)
                            MasterAudio.FireCustomEvent("ClickOK");

                        SwitchStatM(s.challengeSelect7);
                    }
				}
				GUI.EndScrollView();
				GUI.EndGroup();
			}
		}		

		else if(stat == s.remindPass13)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				GUI.Box(boxNickName, insertEmail);
				changePassword = GUI.TextField(textNickName, changePassword, maxLenghtType);
				
                if (GUI.Button(buttonNickName, recovery))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");
					
					// A valid address starts coroutine 8 and shows the email-sent popup at once,
					// without waiting for the coroutine's result.
					if(CheckMail(changePassword))
					{
						StartCoroutine(allAndMore.Set(8));
						popGUI.Set(pop.emailSended);
					}
					else
						popGUI.Set(pop.invalidMail);					
				}
                else if (GUI.Button(buttonNickBack, stringBack))
                {
                    if (boolSound)
                        MasterAudio.FireCustomEvent("ClickCancel");

                    SwitchStatM(s.login0);
                }
			}GUI.EndGroup();
		}
		
		else if(stat == s.credits14)
		{
			GUI.BeginGroup(mWindowRect, string.Empty, mSkinAND.window);
			{
				scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, srollRectStat, true, false);
				{
				// Auto-scrolls the credits by 5 pixels per second of frame time; the scroll view
				// limits the position to the content height.
				scrollPosition.y += Time.deltaTime * 5f;
				GUI.Box(rectBoxStatistics, credits);
				
				for(int i = 0; i < creds.Count; i++)
				{
					rectBoxStat.y = rectBoxImage.yMin + rectBoxStat.height * i;					
					GUI.Box(rectBoxStat, creds[i].ToString(), mSkinAND.customStyles[18]);
				}
					    
				// A square logo, half the window height on each side, sits under the last credit
				// line. The back button and the scroll height are placed after it so the logo
				// stays inside the scroll area.
				Rect rectLogo = new Rect(rectBoxImage.x, rectBoxImage.yMin + rectBoxStat.height * creds.Count, mWindowRect.height * 0.5f, mWindowRect.height * 0.5f);
				GUI.Box(rectLogo, string.Empty, mSkinAND.customStyles[21]);
				
                rectStatBack.y = rectBoxImage.yMin + rectBoxStat.height * creds.Count + rectLogo.height;
                srollRectStat.height = rectBoxImage.yMin + rectBoxStat.height * creds.Count + rectLogo.height;
				
                if(GUI.Button(rectStatBack, stringBack))
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickCancel");

					SwitchStatM(s.settings2);
				}
				
				}GUI.EndScrollView();
				GUI.EndGroup();
			}
			
		}
	}
	
	/// <summary>
	/// Maps an army index to the one-letter code used in king object names and BoardInit species
	/// fields: 0 gives "O", 1 gives "U", 2 gives "H". Any other index gives an empty string, so
	/// Find calls built with it look up only "W" or "B" plus "king".
	/// </summary>
	public string IntToLetter(int num)
	{
		switch(num)
		{
		case 0:
			return "O";
					
		case 1:
			return "U";
			
		case 2:
			return "H";
					
		default:
			return string.Empty;
		}
	}
	
	#endregion
	
    /// <summary>
    /// In-match panel, drawn instead of the menu window while sideGuiOn is set. Its buttons do
    /// nothing while a move animation plays, and the surrender, back-to-menu and replay buttons
    /// open popups or act on BoardInit.
    /// </summary>
    private void SideGUI()
    {
					
		if(stat == s.sidegui4 || stat == s.sidegui5)
		{
            if(challenge)
            {
                GUI.Box(rectSideBox, changeUsername + "\nVS\n" + myEnemyName);
                // The height set here applies from the next pass, since the box above was already
                // drawn with the old height.
                rectSideBox.height = percHeight * 15;
            }
            else
            {
                // indexLabelSide flips after each move. When the player started as black (side -1)
                // the index is inverted: for example, indexLabelSide 0 shows stringLabelSide[1].
                GUI.Box(rectSideBox, stringLabelSide[boardInit.initialSelectedSide == -1 ? 1 - indexLabelSide : indexLabelSide]);
                rectSideBox.height = percHeight * 11.5f;
            }   
			// Surrender is hidden once BoardInit reports checkmate.
			if(!boardInit.textChessMate)
			{
                if (GUI.Button(rectAbb, surrender) && !boardInit.waitForAnimationMove)
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");

                    popGUI.Set(pop.surrender);
				}
			}	

            if (GUI.Button(rectSave, backToMenu))
            {
				if(!boardInit.waitForAnimationMove)
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");

	                // An empty saved status means no move has been made yet, so a different popup
	                // is shown instead of the back-to-menu confirmation.
	                if (boardInit.memStatusString != string.Empty)
	                    popGUI.Set(pop.backToMenu);
	                else
	                    popGUI.Set(pop.makeFirstMove);
				}
            }
            else if (GUI.Button(rectReplay, replay))
            {
				if(!boardInit.waitForAnimationMove)
				{
					if(boolSound)
						MasterAudio.FireCustomEvent("ClickOK");
					
	                // Replay needs a saved status and BoardInit's permission. The status is
	                // decoded first, the current pieces are removed, then the last move is
	                // replayed.
	                if (boardInit.memStatusString.Length > 0 && !boardInit.waitForAnimationMove && boardInit.canReplay)
	                {
	                    boardInit.DecodeStatusString();
                        boardInit.DestroyInGameMesh();
	                    boardInit.ReplayLastMove();
	                }
				}
                    
            }
            else if (GUI.Button(rectSwitchCam, string.Empty,mSkinAND.customStyles[0]) && !boardInit.waitForAnimationMove)
            {
				if(boolSound)
					MasterAudio.FireCustomEvent("ClickOK");
				
                // Toggles between the 3D cameras (sidegui4) and the 2D cameras (sidegui5).
                if (stat == s.sidegui4)
                    SwitchStatM(s.sidegui5);
                else
                    SwitchStatM(s.sidegui4);
            }
        }
    }
    
    /// <summary>
    /// Changes the current screen. Each case sets up cameras, fog and flags for its screen, then
    /// falls through with goto default, which stores the new value in stat. The scroll position is
    /// cleared first so the new screen opens at its top.
    /// </summary>
    public void SwitchStatM(int a)
    {
		scrollPosition = Vector2.zero;
		
		switch (a)
        {
		// Login hides the top bar, the army render and the side panel and turns off the top
		// camera.
		case s.login0:
			cameraTop.camera.enabled = false;		
			oGUI = cameArmyOn = sideGuiOn = false;

			goto default;
		// Home resets the board and returns to the menu scene view: fog on, only the side camera
		// active, camera path on. It clears the match flags, including challenge and camOnTarget
		// so the next match flies in again, then reloads preferences.
		case s.challenge1:
            boardInit.ResetBoard();
			
			nebbia.SetActive (true);
			nebbia2.SetActive (true);
			
			cameraSide.camera.enabled = true;
			
			cameraTop.camera.enabled = false;
			cameraTop2D.camera.enabled = false; 
			cameraSide2D.camera.enabled = false; 
			cameraPath.SetActive(true);
			
			bLerp = boardInit.enabled = sideGuiOn = camOnTarget = challenge = cameArmyOn = false;
			oGUI = true;
			getPref.GetPP();
			
			goto default;
		case s.settings2:
			cameArmyOn = false;
			goto default;
			
		case s.play30:
			
			// Guests never visit the home screen, so the board reset and menu camera setup that
			// challenge1 does are repeated here for them.
			if(guestBool)
			{
				boardInit.ResetBoard();
				boardInit.enabled = false;
				
				cameraSide.camera.enabled = true; 
				cameraTop.camera.enabled = false; 
				cameraTop2D.camera.enabled = false; 
				cameraSide2D.camera.enabled = false; 
				cameraPath.SetActive(true);
				
				nebbia.SetActive (true);
				nebbia2.SetActive (true);
			}
			
			// After the side screen moved a white king onto its black twin, each white king goes
			// back to its own slot (997.5 + 100 per pair, z 1000) and both kings of the current
			// army are shown again.
			if(flagSwitchPos)
			{
				flagSwitchPos = false;
				
				for(int i = 0; i < arrayArmy.Length / 2; i++)
				{
					allKings.transform.Find("W" + IntToLetter(i) + "king").gameObject.transform.position = new Vector3(997.5f + 100 * i , 1000, 1000);
				}
				allKings.transform.Find("W" + IntToLetter(indexSpecies) + "king").gameObject.SetActive (true);
				allKings.transform.Find("B" + IntToLetter(indexSpecies) + "king").gameObject.SetActive (true);
			}
			
			sideGuiOn = bLerp = camOnTarget = false;
			cameArmyOn = oGUI = true;			
			// Army selection always starts at the first army.
			indexSpecies = 0;
			
			goto default;
			
		case s.play31:
			flagSwitchPos = true;
			
			// Puts the white king on the black king's spot so the side screen can show either
			// colour in the same place.
			allKings.transform.Find("W" + IntToLetter(indexSpecies) + "king").gameObject.transform.position = allKings.transform.Find("B" + IntToLetter(indexSpecies) + "king").gameObject.transform.position;

			cameArmyOn = true;
			goto default;
			
		case s.play32:
			cameArmyOn = false;
			goto default;
		
		// Match view with 3D cameras. The side camera is the one the fly-in in Update moves and
		// the one used for raycasts. bLerp starts the fly-in, which enables the board on arrival,
		// and sideGuiOn swaps in the match panel.
		case s.sidegui4:
			
			selCamSide = cameraSide;
			selRaycastCam = cameraSide;
			
			cameraSide2D.camera.enabled = false; 
			cameraTop2D.camera.enabled = false; 
			cameraSide.camera.enabled = true; 
			cameraTop.camera.enabled = true;
			
			cameraPath.SetActive(false);
			
			cameArmyOn = oGUI = false;
			bLerp = true;
			sideGuiOn = true;

			goto default;
		// 2D match view: the reversed side camera becomes the moved camera and the reversed top
		// camera is used for raycasts.
		case s.sidegui5:
	
			selCamSide = cameraSide2D;
			selRaycastCam = cameraTop2D;
			
			cameraSide2D.camera.enabled = true; 
			cameraTop2D.camera.enabled = true; 
			cameraSide.camera.enabled = false; 
			cameraTop.camera.enabled = false;			
			
			goto default;
		
		// Sets stat directly instead of falling through to default; the effect is the same.
		case s.SignIn6:
			stat = a;
			
			break;
			
		case s.challengeSelect7:
			// Treats the current search text as already searched, so opening this screen does not
			// start a search until the text changes.
			lenSearched = findFriend.Length;
			challenge = true;
			cameArmyOn = false;
			
			goto default;
		  
		case s.resume8:
			goto default;
			
		case s.statistics9:
			cameArmyOn = false;
			// Refreshes the stored statistics so the statistics screen shows current values.
			getPref.RefreshStat();			
            goto default;
			
		case s.shop10:
			// The shop opens on army 1 with the army render on.
			indexSpecies = 1;
			cameArmyOn = true;
			
			goto default;
		case s.chooseYourNick11:
			goto default;
			
		case s.friendList12:
			// Starts coroutine 7 to fill the friend list that the friend-list screen reads.
			StartCoroutine(allAndMore.Set(7));
			goto default;
			
		case s.remindPass13:
			changePassword = string.Empty;
			goto default;
		
		case s.credits14:
			goto default;
		default:
			stat = a;

			break;
		}
	}

    #region Language
    /// <summary>
    /// Re-reads every cached label from the language script. Start calls it once after allocating
    /// stringButBuy, and the language button calls it after each language change, so any new label
    /// must be added here to follow language changes.
    /// </summary>
    private void SwitchLang()
    {
		stringLogin = sysMain.langScript.Translate("login");
		stringBack = sysMain.langScript.Translate("back");
		
        // Indices follow the sorted army pairs and IntToLetter, so speciesSelected[i] names the
        // army whose kings use letter IntToLetter(i).
        speciesSelected[0] = sysMain.langScript.Translate("orcs");
        speciesSelected[1] = sysMain.langScript.Translate("undead");
        speciesSelected[2] = sysMain.langScript.Translate("humans");

		// Also resets the friend search box to its prompt text.
		findFriend = sysMain.langScript.Translate("insfriname");
        levelDiffSelected[0] = sysMain.langScript.Translate("casual");
        levelDiffSelected[1] = sysMain.langScript.Translate("easy");
        levelDiffSelected[2] = sysMain.langScript.Translate("normal");
        levelDiffSelected[3] = sysMain.langScript.Translate("hard");
        levelDiffSelected[4] = sysMain.langScript.Translate("veryhard");
        levelDiffSelected[5] = sysMain.langScript.Translate("extreme");
		
		stringLabelSide[0] = sysMain.langScript.Translate("whiteturn");
		stringLabelSide[1] = sysMain.langScript.Translate("blackturn");

		yes = sysMain.langScript.Translate("yes");
		no = sysMain.langScript.Translate("no");
		store = sysMain.langScript.Translate("store");
		settings = sysMain.langScript.Translate("settings");
		stats = sysMain.langScript.Translate("stats");
		credits = sysMain.langScript.Translate("credits");
		fbLogin = sysMain.langScript.Translate("fblogin");
		
		newSingleBat = sysMain.langScript.Translate("newsinglebattle");
        newMultiBat = sysMain.langScript.Translate("newmultibattle");

		matchesInProgress = sysMain.langScript.Translate("matchesinprogress");
		noMatches = sysMain.langScript.Translate("nomatches");
		
		sound = sysMain.langScript.Translate("sound");
		music = sysMain.langScript.Translate("music");
		difficulty = sysMain.langScript.Translate("difficulty");
		
        oK = sysMain.langScript.Translate("ok");
		
		noConnection = sysMain.langScript.Translate("noconnection");
		changeString = sysMain.langScript.Translate("changenickname");
		stringFriendsList = sysMain.langScript.Translate("friend");
		insertnickname = sysMain.langScript.Translate("insertnickname");
		
		selRace = sysMain.langScript.Translate("selrace");
		next = sysMain.langScript.Translate("next");
		selectSide = sysMain.langScript.Translate("selectside");
		selectWorld = sysMain.langScript.Translate("selectworld");
		
		random = sysMain.langScript.Translate("random");
		boxResume = sysMain.langScript.Translate("boxresume");
        resume = sysMain.langScript.Translate("resume");
        makeNew = sysMain.langScript.Translate("makenew");
		
		surrender = sysMain.langScript.Translate("surrender");
		backToMenu = sysMain.langScript.Translate("backToMenu");
		replay = sysMain.langScript.Translate("replay");
		
        statInfo[0] = sysMain.langScript.Translate("matchwin");
        statInfo[1] = sysMain.langScript.Translate("matchlose");
        statInfo[2] = sysMain.langScript.Translate("matchpate");
        statInfo[3] = sysMain.langScript.Translate("killedpieces");
        // These entries are indented with spaces so the kill counts by piece type appear under the
        // total kills row.
        statInfo[4] = "      " + sysMain.langScript.Translate("killedpawn");
        statInfo[5] = "      " + sysMain.langScript.Translate("killedbishop");
        statInfo[6] = "      " + sysMain.langScript.Translate("killedknight");
        statInfo[7] = "      " + sysMain.langScript.Translate("killedrook");
        statInfo[8] = "      " + sysMain.langScript.Translate("killedqueen");
        statInfo[9] = sysMain.langScript.Translate("totmoves");
		statInfo[10] = sysMain.langScript.Translate("timeingame");        
		statInfo[11] = sysMain.langScript.Translate("money"); 
		
		facebookString = sysMain.langScript.Translate("facebook");
		emailString = sysMain.langScript.Translate("email");
		selEnemy = sysMain.langScript.Translate("selenemy");

		resetPsw = sysMain.langScript.Translate("resetpsw");
		StringPlayY = sysMain.langScript.Translate("playy");
		rankings = sysMain.langScript.Translate("rankings");
		insertEmail = sysMain.langScript.Translate("insertemail");
		recovery = sysMain.langScript.Translate("recovery");
		welcome = sysMain.langScript.Translate("welcome");
		loginWrong = sysMain.langScript.Translate("loginwrong");
		stringWB[0] = sysMain.langScript.Translate("white");
		stringWB[1] = sysMain.langScript.Translate("black");
		
		buy = sysMain.langScript.Translate("buy");
        buyed = sysMain.langScript.Translate("buyed");

		// ChkButtonBuy picks the caption by index: 0 Next for an unlocked army, 1 Buy for a locked
		// one, 2 the bought caption for an unlocked army in the shop.
		stringButBuy[0] = next;
		stringButBuy[1] = buy;
		stringButBuy[2] = buyed;
    }
	#endregion
	
	private bool CheckMail(string email)
	{
		Regex rxEMail = new Regex(@"\b[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,4}\b", RegexOptions.IgnoreCase);	
		if(rxEMail.Matches(email).Count > 0) return true;
		return false;
	}
	
	/// <summary>
	/// Sets the Play/Buy caption and style for the army at indexSpecies; DrawWindow calls it every
	/// pass on the race and shop screens. An unlocked army gets style 12 with caption 0, a locked
	/// one style 13 with caption 1. In the shop an unlocked army instead shows caption 2.
	/// </summary>
	public void ChkButtonBuy()
	{
		
		if(ArmyUnlockedSplit[indexSpecies] == "1")
		{//unlocked
			indexCustomBuy = 12;
			indexButBuy = 0;
		}
		else
		{//not unlocked
			indexCustomBuy = 13;
			indexButBuy = 1;
		}
		
		if(stat == s.shop10 && ArmyUnlockedSplit[indexSpecies] == "1")
		{
            //already unlocked
			indexCustomBuy = 12;
			indexButBuy = 2;
		}
	}
    /// <summary>
    /// Builds the credit lines the credits screen draws one per row: upper-cased section headings,
    /// names from a local array, and empty strings that leave a blank row between sections. The
    /// screen places the logo and back button after the last entry, so adding lines grows the
    /// scroll area on its own.
    /// </summary>
    private ArrayList Credits()
    {
        ArrayList a = new ArrayList();

        string[] b = new string[17];
        b[0] = "Carlo Verdani";
        b[1] = "Enzo Verdani";
        b[2] = "Paolo Rinaldetti";
        b[3] = "Matteo Corvaglia";
        b[4] = "Stefano Belluzzi";
        b[5] = "Giorgio Fantoni";
        b[6] = "Riccardo Zanetti";
        b[7] = "Fabio Morlacchi";
        b[8] = "Nicola Ferrandi";
        b[9] = "Sergio Valtorta";
        b[10] = "Bruno Castelli";
		b[11] = "Giulia Mancosu";
		b[12] = "Pietro Ardenghi";
		b[13] = "Elena Tosarelli";
		b[14] = "Martin Kovar";
		b[15] = "Chiara Benedetti";
		b[16] = "Laura Odescalchi";
        
        a.Add("Game project by ".ToUpper());
        a.Add("The Verdani Brothers");
		a.Add(string.Empty);
		a.Add("3D Artists".ToUpper());
		a.Add(b[11]);
		a.Add(b[12]);
		a.Add(b[13]);
        a.Add(string.Empty);
		a.Add("2D Artist".ToUpper());
		a.Add(b[14]);
		a.Add(string.Empty);
		a.Add("GUI Designer".ToUpper());
		a.Add(b[15]);
		a.Add(string.Empty);
        a.Add("Programming".ToUpper());

		// Adds array entries 1 to 10, ten lines, under the programming heading.
		for(int i = 1; i < 11; i++)
			a.Add(b[i]);
        
        a.Add(string.Empty);
        a.Add("Marketing".ToUpper());
		a.Add(b[16]);
		a.Add(string.Empty);
		a.Add("Music & Sound Effects".ToUpper());
		a.Add("Groovetone & Rick Volt");
		a.Add(string.Empty);

        return a;
    }

}
