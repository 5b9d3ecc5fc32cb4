// The text front end: runs the game on the Unity stand-in at a fixed step, reads commands from standard input and
// prints the screen after each (the numbered controls drawn in the last frame, an open popup, the board).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	const string Help = "commands: click N | type N TEXT | slide N VALUE | touch SQUARE | swipe DX | pinch D | wait SECONDS | quit";

	// Arguments: server address, prefs folder, screen size (e.g. 1024x768), the Facebook user's name (optional).
	public static int Main(string[] args)
	{
		string server = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
		string prefs = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "chess-prefs");
		string[] size = (args.Length > 2 ? args[2] : "1024x768").Split('x');
		if (args.Length > 3)
		{
			// The account the Facebook stand-in signs in, its id and email made from the name.
			string id = Uri.EscapeDataString(args[3].ToLowerInvariant());
			SPFacebook.Account = new FacebookUserInfo { id = id, name = args[3], username = args[3], email = id + "@facebook.example" };
		}
		Scenes.Register(server.EndsWith("/") ? server : server + "/", prefs, int.Parse(size[0]), int.Parse(size[1]));
		Scenes.Start();
		// The intro plays its logo, then loads the menus.
		Host.RunUntil(() => Application.loadedLevelName == "Start" && Host.Controls.Count > 0, 30f);
		Host.RunSeconds(1f);
		Console.WriteLine(Help);
		Console.Write(ScreenText());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			if (line == "quit") break;
			string error = Command(line);
			Console.Write(error ?? ScreenText());
			if (error != null) Console.WriteLine(Help);
		}
		// The app closes: Unity sends OnApplicationQuit (SystemPlayerPrefs saves then).
		Host.ApplicationQuit();
		return 0;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Carries out one command and runs the frames after it; returns an error text, or null.</summary>
	public static string Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, 3);
		try
		{
			switch (w[0])
			{
			case "click": Host.Click(int.Parse(w[1])); break;
			case "type": Host.Type(int.Parse(w[1]), w.Length > 2 ? w[2] : ""); break;
			case "slide": Host.Slide(int.Parse(w[1]), Number(w[2])); break;
			case "touch":
				GameObject square = GameObject.Find("Scacchiera/" + w[1]);
				if (square == null) return "no square " + w[1] + "\n";
				Host.ClickObject(square);
				break;
			case "swipe":
				Swipe(new Vector2(Number(w[1]), 0));
				break;
			case "pinch":
				Pinch(Number(w[1]));
				break;
			case "wait": Host.RunSeconds(Number(w[1])); return null;
			default: return "unknown command " + w[0] + "\n";
			}
		}
		catch (FormatException) { return "bad number in: " + line + "\n"; }
		catch (IndexOutOfRangeException) { return "missing argument in: " + line + "\n"; }
		Host.RunSeconds(0.5f);
		return null;
	}

	static Touch Finger(int id, TouchPhase phase, Vector2 position, Vector2 delta)
	{
		return new Touch { fingerId = id, phase = phase, position = position, deltaPosition = delta, tapCount = 1 };
	}

	// One finger moving sideways across the middle of the screen, in five steps.
	static void Swipe(Vector2 total)
	{
		Vector2 p = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		Vector2 step = total / 5f;
		Host.QueueTouches(Finger(0, TouchPhase.Began, p, Vector2.zero));
		for (int i = 0; i < 5; i++) { p += step; Host.QueueTouches(Finger(0, TouchPhase.Moved, p, step)); }
		Host.QueueTouches(Finger(0, TouchPhase.Ended, p, Vector2.zero));
	}

	// Two fingers moving apart (D > 0) or together, in five steps.
	static void Pinch(float d)
	{
		Vector2 c = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		Vector2 a = c - new Vector2(100, 0), b = c + new Vector2(100, 0), step = new Vector2(d / 10f, 0);
		Host.QueueTouches(Finger(0, TouchPhase.Began, a, Vector2.zero), Finger(1, TouchPhase.Began, b, Vector2.zero));
		for (int i = 0; i < 5; i++)
		{
			a -= step; b += step;
			Host.QueueTouches(Finger(0, TouchPhase.Moved, a, -step), Finger(1, TouchPhase.Moved, b, step));
		}
		Host.QueueTouches(Finger(0, TouchPhase.Ended, a, Vector2.zero), Finger(1, TouchPhase.Ended, b, Vector2.zero));
	}

	/// <summary>The screen as text: the controls of the last frame, an open popup, the board.</summary>
	public static string ScreenText()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("---- " + Application.loadedLevelName + " ----");
		foreach (GUIControl c in Host.Controls)
		{
			if (c.Kind == "Group" || c.Kind.StartsWith("DrawTexture")) continue;
			sb.Append(c.Index).Append(' ').Append(c.Kind).Append(": ").Append(c.Text);
			if (c.Kind == "HorizontalSlider" || c.Kind == "Toggle") sb.Append(" = ").Append(c.Value.ToString(CultureInfo.InvariantCulture));
			if (!c.Enabled) sb.Append(" (disabled)");
			sb.AppendLine();
		}
		GameObject zSystem = GameObject.Find("zSystem");
		SystemGUI sysGui = zSystem != null ? zSystem.GetComponent<SystemGUI>() : null;
		if (sysGui != null && sysGui.popup)
			sb.AppendLine("POPUP: " + sysGui.popupTitle.text + " " + sysGui.popupMsg.text);
		string board = Board();
		if (board != null) sb.Append(board);
		return sb.ToString();
	}

	/// <summary>The piece objects as an 8x8 diagram, rank 8 on top (white upper case); null when there are none.</summary>
	public static string Board()
	{
		char[,] cells = new char[8, 8];
		bool any = false;
		foreach (GameObject go in Host.AllObjects)
		{
			MyName piece = go.GetComponent<MyName>();
			if (piece == null || !go.name.StartsWith("piece_") || go.name.Length != 8 || !go.activeInHierarchy) continue;
			int file = go.name[6] - 'a', rank = go.name[7] - '1';
			if (file < 0 || file > 7 || rank < 0 || rank > 7) continue;
			string kind = piece.myNameForSound.Substring(1);
			char c = kind == "knight" ? 'n' : kind[0];
			cells[rank, file] = piece.color == "white" ? char.ToUpper(c) : c;
			any = true;
		}
		if (!any) return null;
		StringBuilder sb = new StringBuilder();
		for (int rank = 7; rank >= 0; rank--)
		{
			sb.Append(rank + 1).Append(' ');
			for (int file = 0; file < 8; file++) sb.Append(cells[rank, file] == '\0' ? '.' : cells[rank, file]);
			sb.AppendLine();
		}
		sb.AppendLine("  abcdefgh");
		return sb.ToString();
	}
}
