// The host's part of the game: what the Unity editor held (the scenes "Intro" and "Start", the inspector values,
// placeholder art), built in code and registered with the Unity stand-in.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Army letters. Each letter yields two army textures and twelve piece prefabs. Index i gives
	/// textures numbered 2i and 2i+1, so "U" at i=1 gets "2BU" and "3WU".
	/// </summary>
	static readonly string[] Armies = { "O", "U", "H" };
	/// <summary>
	/// Each kind follows the army letter in a prefab's name and in MyName.myNameForSound, so
	/// "knight" in army "U" becomes "Uknight". Program.Board drops the first letter and maps
	/// "knight" to 'n'.
	/// </summary>
	static readonly string[] PieceKinds = { "pawn", "rook", "knight", "bishop", "queen", "king" };

	#region Registration

	/// <summary>
	/// Registers the scenes and assets; serverUrl is the game network's address ("http://127.0.0.1:8080/"),
	/// prefsFolder the folder of the player prefs file.
	/// </summary>
	public static void Register(string serverUrl, string prefsFolder, int width = 1024, int height = 768)
	{
		Host.Reset();
		Host.SetScreen(width, height);
		Host.ResourcesRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		// The one folder serves both the host's persistent data path and the PreviewLabs prefs
		// file. CreateDirectory does nothing when the folder already exists.
		Directory.CreateDirectory(prefsFolder);
		Host.PersistentDataPath = prefsFolder;
		PreviewLabs.PlayerPrefs.Folder = prefsFolder;
		FacebookUserInfo.ProfileUrlBase = serverUrl;
		// The list is cleared first, so after Register it holds exactly these three products, even
		// when Register runs again.
		UltimateMobileSettings.Instance.InAppProducts.Clear();
		foreach (string id in new[] { "noAds", "Undeads", "Humans" })
		{
			UM_InAppProduct p = new UM_InAppProduct();
			p.id = id;
			p.AndroidTemplate.title = id;
			p.AndroidTemplate.description = id;
			p.AndroidTemplate.price = "0.99";
			UltimateMobileSettings.Instance.InAppProducts.Add(p);
		}
		RegisterAssets();
		// The lambda captures serverUrl, so every build of the Intro points its network components
		// at the same address.
		Host.RegisterScene("Intro", () => BuildIntro(serverUrl));
		Host.RegisterScene("Start", BuildStart);
	}

	/// <summary>Starts the game at the Intro, as the player opening the app.</summary>
	public static void Start()
	{
		Application.LoadLevel("Intro");
	}

	/// <summary>
	/// An 8x8 placeholder whose name carries its identity, since the art itself is blank.
	/// </summary>
	static Texture2D Blank(string name)
	{
		Texture2D t = new Texture2D(8, 8);
		t.name = name;
		return t;
	}

	static void RegisterAssets()
	{
		// Army textures: a leading digit orders them, two per army (black, then white: the white king
		// stands second, where GUIChess puts it back), GUIChess pairs them.
		for (int i = 0; i < Armies.Length; i++)
		{
			// For i=2 ("H") this registers "ARMY/4BH" and "ARMY/5WH", with texture names equal to
			// the path tails.
			Host.RegisterAsset("ARMY/" + (2 * i) + "B" + Armies[i], Blank((2 * i) + "B" + Armies[i]));
			Host.RegisterAsset("ARMY/" + (2 * i + 1) + "W" + Armies[i], Blank((2 * i + 1) + "W" + Armies[i]));
		}
		for (int i = 0; i < 3; i++)
			Host.RegisterAsset("WORLDS/world" + i, Blank("world" + i));
		// 2 colours × 3 armies × 6 kinds = 36 prefabs, e.g. "ARMY/WO/WOknight". That is the path
		// BoardInit.Position2board loads, with army "W" + speciesW.
		foreach (string colour in new[] { "W", "B" })
			foreach (string army in Armies)
				foreach (string kind in PieceKinds)
					Host.RegisterAsset("ARMY/" + colour + army + "/" + colour + army + kind, Piece(colour, army, kind));
	}

	// A piece prefab: a "Position" pivot, its animations, MyName with its sound data.
	static GameObject Piece(string colour, string army, string kind)
	{
		GameObject go = new GameObject(colour + army + kind);
		new GameObject("Position").transform.parent = go.transform;
		go.AddComponent<Animation>();
		MyName n = go.AddComponent<MyName>();
		// Program.Board writes a piece in upper case when color is "white".
		// BoardInit.RetrieveSoundName and RetrieveSoundTime read myNameForSound and stepTime.
		n.color = colour == "W" ? "white" : "black";
		n.myNameForSound = army + kind;
		n.stepTime = 0.5f;
		return go;
	}

	static GUISkin Skin()
	{
		GUISkin skin = new GUISkin();
		skin.name = "Skin";
		skin.font = new Font("Main");
		// All 30 slots are filled with named styles, so an index from 0 to 29 finds a style rather
		// than null.
		skin.customStyles = new GUIStyle[30];
		for (int i = 0; i < skin.customStyles.Length; i++)
			skin.customStyles[i] = new GUIStyle { name = "custom" + i };
		return skin;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	#endregion

	#region Intro

	static void BuildIntro(string serverUrl)
	{
		// Program.ScreenText finds this object by the name "zSystem" to read the SystemGUI popup.
		GameObject zSystem = new GameObject("zSystem");
		SystemGUI sysGui = zSystem.AddComponent<SystemGUI>();
		sysGui.skin = Skin();
		sysGui.popupSettings.bgPopup = Blank("bgPopup");
		sysGui.loadSettings.loading = Blank("loading");
		sysGui.loadSettings.bgLoad = Blank("bgLoad");
		sysGui.loadSettings.bgLoadScene = new Texture[] { Blank("bgLoadScene") };
		zSystem.AddComponent<SystemaScript>();

		GameObject core = Child(zSystem, "Core");
		core.AddComponent<NetworkGalvalixBased>().daUrl = serverUrl;
		core.AddComponent<NetworkGalvalixLogin>().daUrl = serverUrl;
		core.AddComponent<SystemPlayerPrefs>();
		core.AddComponent<LanguageController>().fonts = new[] { new Font("Latin"), new Font("Chinese"), new Font("Japanese") };
		core.AddComponent<MultiplayerTaccheScript>().chiaviPP = new[] { "tacche" };

		Child(zSystem, "Ads").AddComponent<UM_AdExample>();
		Child(zSystem, "Billing").AddComponent<UM_BillingExample>();
		Child(zSystem, "VideoRecording").AddComponent<VideoRecording>();
		Child(zSystem, "Social").AddComponent<SocialBehave>();
		Child(zSystem, "WebView").AddComponent<UniWebView>();
		GameObject videoAds = Child(zSystem, "VideoAds");
		videoAds.AddComponent<UnityAds>();
		videoAds.AddComponent<UnityAdsTest>();

		GameObject intro = new GameObject("Intro");
		intro.AddComponent<AudioSource>();
		Intro script = intro.AddComponent<Intro>();
		script.firstScene = "Start";
		script.logoTelbeTor = Blank("logo");
		script.yeahSound = new AudioClip();
	}

	#endregion

	#region Start

	static void BuildStart()
	{
		GameObject cameras = new GameObject("Cameras");
		// BoardInit.LateAwake finds CameraSide, CameraTop and CameraTopRev by these names under
		// "Cameras". All five cameras start at the same spot.
		foreach (string name in new[] { "CameraSide", "CameraTop", "CameraSideRev", "CameraTopRev", "CameraArmyMenu" })
		{
			GameObject cam = Child(cameras, name);
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(3.5f, 8f, -6f);
		}
		cameras.transform.FindChild("CameraSide").tag = "MainCamera";
		new GameObject("CameraPathMenu");
		new GameObject("ParticlesInstance");
		// BoardInit uses TargetCameraW/B as look-at points and TargetAndreaW/B as the side
		// camera's rest. The rest points at z -5 and 12 each lie 8.5 from the board's centre at z
		// 3.5.
		new GameObject("TargetCameraW").transform.position = new Vector3(3.5f, 0, -2f);
		new GameObject("TargetCameraB").transform.position = new Vector3(3.5f, 0, 9f);
		new GameObject("TargetAndreaW").transform.position = new Vector3(3.5f, 6f, -5f);
		new GameObject("TargetAndreaB").transform.position = new Vector3(3.5f, 6f, 12f);
		// BoardInit hides this text in LateAwake and shows it during a replay.
		GameObject textReplay = new GameObject("TextReplay");
		textReplay.AddComponent<GUIText>();

		// The board: squares a1..h8 on a grid one unit apart, each with a Rigidbody for the raycasts.
		GameObject board = new GameObject("Scacchiera");
		for (int rank = 1; rank <= 8; rank++)
			for (int file = 0; file < 8; file++)
			{
				// File 0, rank 1 gives "a1" at (0,0,0), and file 7, rank 8 gives "h8" at (7,0,7).
				// Program's "Scacchiera/" + square lookup and BoardInit's square table use these
				// names.
				GameObject sq = Child(board, "" + (char)('a' + file) + rank);
				sq.transform.position = new Vector3(file, 0, rank - 1);
				sq.AddComponent<Rigidbody>();
			}
		foreach (string name in new[] { "ParticleSnow", "ParticleSnowServo", "PartPieceSelect", "PartPieceMove", "PartDie", "PartPromote", "PartHit" })
			new GameObject(name).AddComponent<ParticleSystem>();

		GameObject chess = new GameObject("Chess");
		chess.AddComponent<C4_pippo_chess>();
		chess.AddComponent<BoardAnimations>();
		chess.AddComponent<BoardCamera>();
		// Enabling BoardInit runs OnEnable, which sets a game up. Starting disabled leaves the
		// scene with no game. OnEnable also returns early until LateAwake has filled its squares.
		chess.AddComponent<BoardInit>().enabled = false;
		chess.AddComponent<BoardMovePieces>().enabled = false;
		chess.AddComponent<SwitchAspect>();
		chess.AddComponent<AllAndMore>();
		chess.AddComponent<SetPref>();
		chess.AddComponent<GetPref>();
		chess.AddComponent<PopGUI>();
		chess.AddComponent<ChessPurchase>();
		// GUIChess gets its own skin instance, separate from the one SystemGUI holds.
		chess.AddComponent<GUIChess>().mSkinAND = Skin();
	}

	#endregion
}
