using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RatingTests
{
	const string Dialog = "Review and Rate";

	/// <summary>One run of the game: GameRun starts, and the dialog, if any, is answered.</summary>
	static string Session(string player, string answer = "")
	{
		var log = Game.Log();
		Console.SetIn(new StringReader(answer + "\n"));
		Game.Build(0, player);
		Engine.Step();
		Engine.Step();
		return log();
	}

	/// <summary>
	/// A new player with stored values: without them AndroidRatingPopUp returns the values that it
	/// cached for the player before, and the tests share one process.
	/// </summary>
	static string NewPlayer()
	{
		var player = Guid.NewGuid().ToString("N");
		PlayerPrefs.SetInt(player + "-sessionsBeforeShowingPopUp", 0);
		PlayerPrefsX.SetBool(player + "-rated", false);
		PlayerPrefsX.SetBool(player + "-declined", false);
		return player;
	}

	[Fact]
	public void TheFourthSessionAsksForARating()
	{
		var player = NewPlayer();
		for (var session = 1; session <= 3; session++)
		{
			Assert.DoesNotContain(Dialog, Session(player));
		}
		Assert.Contains(Dialog, Session(player));
	}

	[Theory]
	[InlineData("later", false, 1)]
	[InlineData("rate", false, 3)]
	[InlineData("no", false, 3)]
	[InlineData("maybe", true, 3)]
	public void TheAnswerDecidesWhatComesNext(string answer, bool asksAgain, int sessions)
	{
		var player = NewPlayer();
		for (var session = 1; session <= 3; session++)
		{
			Session(player);
		}
		Assert.Contains(Dialog, Session(player, answer));
		Assert.Equal(asksAgain, Session(player).Contains(Dialog));
		Assert.Equal(sessions, PlayerPrefs.GetInt(player + "-sessionsBeforeShowingPopUp"));
	}
}
