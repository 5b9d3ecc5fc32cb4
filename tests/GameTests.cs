using System.Linq;
using UnityEngine;
using Xunit;

// The menus and a game against the AI, through the example's scenes (Part E).
public class GameTests
{
	[Fact]
	public void IntroShowsTheLoginScreen()
	{
		Player p = new Player().Open();
		Assert.Equal("Start", Application.loadedLevelName);
		Assert.True(p.Shows("Guest"), p.Screen);
		Assert.True(p.Shows("Email"), p.Screen);
	}

	[Fact]
	public void AMoveGetsTheAIsAnswer()
	{
		Player p = new Player().Open().GuestGame();
		Assert.Equal("wp", p.Engine.c0_D_what_at("e2"));
		p.Move("e2", "e4").WaitForAnswer();
		Assert.Equal("wp", p.Engine.c0_D_what_at("e4"));
		Assert.Equal(8, p.Engine.c0_moveslist.Length);
		Assert.Equal(1, p.Engine.c0_sidemoves);
	}

	[Fact]
	public void CameraSwitchedOnTheWayReachesTheBoard()
	{
		Player p = new Player().Open().Click("Guest").Click("Next");
		Assert.Null(Program.Command("click " + Host.Controls.Where(c => c.Kind == "Toggle").ElementAt(1).Index));
		p.Click("Next");
		Host.Click(p.Control("Play").Index);
		Host.RunFrames(2);
		Assert.False(p.Board.enabled);
		Host.Click(p.Control("").Index);
		p.Wait(5);
		Assert.True(p.Board.enabled);
	}
}
