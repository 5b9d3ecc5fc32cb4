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
}
