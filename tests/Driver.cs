// Test helpers: the game network stand-in on a free loopback port, and a player driving the example's scenes by
// the front end's commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Server
{
	static Process process;
	static string url;

	/// <summary>The address of a GameServer started for this test run (one for all tests).</summary>
	public static string Url
	{
		get
		{
			if (url != null) return url;
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe");
			process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true });
			process.StandardOutput.ReadLine();
			AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { process.Kill(); } catch (Exception) { } };
			return url = "http://127.0.0.1:" + port + "/";
		}
	}
}

/// <summary>One player's app: its own prefs folder; starting it again is a restart of the app.</summary>
public class Player
{
	public readonly string Prefs;
	public readonly string Url;

	public Player(string url = null)
	{
		Prefs = Path.Combine(Path.GetTempPath(), "chess-tests", Guid.NewGuid().ToString("N"));
		Url = url ?? "http://127.0.0.1:9/";
	}

	/// <summary>Opens the app: the intro, then the menus' first screen.</summary>
	public Player Open()
	{
		UnityEngine.Random.seed = 1;
		Scenes.Register(Url, Prefs);
		Scenes.Start();
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Start" && Host.Controls.Count > 0, 30f), "the intro loads the menus");
		Wait(1);
		return this;
	}

	/// <summary>Runs the front end (Program.Main) on this player's prefs to the end of its input: each line is made
	/// when the front end reads it, from the screen the last command left.</summary>
	public void FrontEnd(params Func<string>[] lines)
	{
		TextReader stdin = Console.In;
		Console.SetIn(new Typist(lines));
		try { Assert.Equal(0, Program.Main(new[] { Url, Prefs })); }
		finally { Console.SetIn(stdin); }
	}

	class Typist : TextReader
	{
		readonly Queue<Func<string>> lines;
		public Typist(Func<string>[] lines) { this.lines = new Queue<Func<string>>(lines); }
		public override string ReadLine() { return lines.Count > 0 ? lines.Dequeue()() : null; }
	}

	public string Screen { get { return Program.ScreenText(); } }
	public string BoardText { get { return Program.Board(); } }

	public GUIControl Control(string text, string kind = null)
	{
		return Host.Controls.FirstOrDefault(c => c.Text == text && (kind == null || c.Kind == kind) && c.Enabled)
			?? Host.Controls.FirstOrDefault(c => c.Text == text && (kind == null || c.Kind == kind));
	}

	public bool Shows(string text) { return Host.Controls.Any(c => c.Text != null && c.Text.Contains(text)); }

	void Do(string command)
	{
		string error = Program.Command(command);
		Assert.True(error == null, error);
	}

	/// <summary>Clicks the control showing this text (Button by default).</summary>
	public Player Click(string text, string kind = "Button")
	{
		GUIControl c = Control(text, kind);
		Assert.True(c != null, "no " + kind + " '" + text + "' on the screen:\n" + Screen);
		Do("click " + c.Index);
		return this;
	}

	/// <summary>Types into the n-th text field (TextField or PasswordField) on the screen.</summary>
	public Player Type(int field, string text)
	{
		GUIControl c = Host.Controls.Where(x => x.Kind == "TextField" || x.Kind == "PasswordField").ElementAt(field);
		Do("type " + c.Index + " " + text);
		return this;
	}

	public Player Slide(int slider, float value)
	{
		Do("slide " + Host.Controls.Where(x => x.Kind == "HorizontalSlider").ElementAt(slider).Index + " " + value);
		return this;
	}

	public Player Touch(string square) { Do("touch " + square); return this; }

	public Player Wait(float seconds) { Host.RunSeconds(seconds); return this; }

	/// <summary>Plays a move on the board and waits until its animation is over.</summary>
	public Player Move(string from, string to)
	{
		Touch(from).Touch(to);
		BoardInit b = Board;
		Assert.True(Host.RunUntil(() => !b.waitForAnimationMove, 20f), "the move's animation ends");
		return Wait(1);
	}

	/// <summary>Waits for the AI's (or a replayed) answer to be played out on the board.</summary>
	public Player WaitForAnswer()
	{
		BoardInit b = Board;
		Assert.True(Host.RunUntil(() => b.waitForAnimationMove || b.gameOver, 30f), "the answer starts");
		Assert.True(Host.RunUntil(() => !b.waitForAnimationMove, 20f), "the answer's animation ends");
		return Wait(1);
	}

	public BoardInit Board { get { return GameObject.Find("Chess").GetComponent<BoardInit>(); } }
	public GUIChess Menu { get { return GameObject.Find("Chess").GetComponent<GUIChess>(); } }
	public C4_pippo_chess Engine { get { return GameObject.Find("Chess").GetComponent<C4_pippo_chess>(); } }
	public SystemaScript Hub { get { return GameObject.Find("zSystem").GetComponent<SystemaScript>(); } }
	public SystemGUI Popup { get { return GameObject.Find("zSystem").GetComponent<SystemGUI>(); } }

	/// <summary>As a guest, from the first screen to the board: army, side and world with their defaults.</summary>
	public Player GuestGame(bool white = true)
	{
		Click("Guest").Click("Next");
		if (!white) Do("click " + Host.Controls.Where(x => x.Kind == "Toggle").ElementAt(1).Index);
		return Click("Next").Click("Play").Wait(5);
	}
}
