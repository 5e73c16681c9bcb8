/*
 * Drives the game as a player would through Host, one job a test. A test builds a scene with
 * Host.Load or Play.NewGame, which also resets Board's statics. It then types commands or calls
 * OnClick and Player.Frame directly. Results are read from on-screen texts, tile names, Board and
 * director statics, the clipboard, and the sound lines captured from the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// One test a job of the game, played through the console start.
public class JobTests
{
	/// <summary>
	/// Read once, so every test compares with the same date the scripts read at scene build.
	/// </summary>
	static readonly DateTime today = DateTime.Today;

	[Fact]
	public void StartPressPlaysOnceFadesOutThenLoadsGame()
	{
		Host.Load("Title");
		Assert.Equal("Start", Text("StartText"));
		Image panel = GameObject.Find("FadePanel").GetComponent<Image>();
		Animator animator = GameObject.Find("StartText").GetComponent<Animator>();
		// Sounds printed inside this block are captured; the second press goes through
		// Host.Command, whose Settle runs frames until the fade ends and the Game scene loads.
		string console = Play.Console(() =>
		{
			GameObject.Find("StartButton").GetComponent<StartButton>().OnClick();
			Player.Frame();
			// One frame after the press the fade has begun but not finished, so the press has not
			// loaded the next scene at once.
			Assert.True(panel.color.a > 0 && panel.color.a < 1);
			Assert.NotNull(GameObject.Find("StartButton"));
			Assert.True(Host.Command("start")); // a second press during the fade
		});
		// Two presses giving one sound shows the press during the fade is ignored.
		Assert.Equal(1, Count(console, "(sound: start)"));
		Assert.Equal("StartText_Animation", animator.state);
		Assert.Equal(1f, panel.color.a);
		Assert.NotNull(GameObject.Find("Board"));
	}

	[Fact]
	public void GameSceneFadesInFromOpaque()
	{
		NewGame();
		Image panel = GameObject.Find("FadePanel").GetComponent<Image>();
		// Not exactly 1, because Host.Load already ran one frame of the fade.
		Assert.InRange(panel.color.a, 0.5f, 1f);
		Host.Settle();
		Assert.Equal(new Color(0, 0, 0, 0), panel.color);
	}

	[Fact]
	public void DateTextShowsTodayAndSeedsTheBoard()
	{
		NewGame();
		Assert.Equal($"# {today:yyyy/MM/dd} #", Text("DateText"));
		Assert.Equal(int.Parse(today.ToString("yyyyMMdd")), DateDirector.date);
		Assert.Equal(DateDirector.date, Board.seed);
	}

	[Fact]
	public void DailyPuzzleIsUniqueUnknownHintedAndTheSameAllDay()
	{
		NewGame();
		int[,] answer = Answer();
		Assert.All(Cells(0).Concat(Cells(1)), cell => Assert.Equal(".", Tile(cell)));
		for (int i = 0; i < 7; i++)
		{
			// Row hints lie left of the board at x = -1, -2, ..., and column hints lie above it at
			// y = 7, 8, .... Runs reads a column from y = 6 downwards, so both compare in reading
			// order.
			Assert.Equal(Runs(x => answer[x, i]), Hint(n => (-n, i)));           // row i, leftwards
			Assert.Equal(Runs(y => answer[i, 6 - y]), Hint(n => (i, 6 + n)));    // column i, upwards
		}
		// The day's answer must be the only board fitting its own hints.
		Assert.Equal(1, Solutions(GameBoard, answer));
		NewGame();
		// A second load gives the same answer because the seed is the date.
		Assert.Equal(answer, Answer());
	}

	// The runs of filled cells along a line read from its start; an empty line is "0".
	static List<string> Runs(Func<int, int> line)
	{
		// E.g. 1,1,0,1,1,1,0 joins to "1101110", splits on '0' into "11" and "111", and gives
		// ["2", "3"]; seven zeros give no runs and so ["0"].
		List<string> runs = string.Concat(Enumerable.Range(0, 7).Select(i => line(i)))
			.Split('0', StringSplitOptions.RemoveEmptyEntries).Select(run => run.Length.ToString()).ToList();
		return runs.Count == 0 ? new List<string> { "0" } : runs;
	}

	// The hint tiles drawn outward from the board (n = 1, 2, ...), put back in reading order.
	static List<string> Hint(Func<int, (int x, int y)> cell)
	{
		List<string> hint = new List<string>();
		// Stops at the first cell with no tile; inserting at the front puts the farthest tile
		// first.
		for (int n = 1; Tile(cell(n)) != null; n++) hint.Insert(0, Tile(cell(n)));
		return hint;
	}

	[Fact]
	public void LeftClickFillsAnswerCellUnfillsItAndMarksAMiss()
	{
		NewGame();
		(int x, int y) filled = Cells(1)[0], empty = Cells(0)[0];
		string console = Play.Console(() =>
		{
			Click("left", filled);
			Assert.Equal("#", Tile(filled));
			Click("left", filled);
			Assert.Equal(".", Tile(filled));
			Click("left", empty);
		});
		Assert.Equal("*", Tile(empty));
		Assert.Equal(1, Board.missCount);
		// Filling, unfilling and the miss each play the fill clip, so three in all.
		Assert.Equal(3, Count(console, "(sound: fill)"));
	}

	[Fact]
	public void RightClickTogglesTheXMark()
	{
		NewGame();
		(int x, int y) cell = Cells(1)[0];
		string console = Play.Console(() =>
		{
			Click("right", cell);
			Assert.Equal("x", Tile(cell));
			Click("right", cell);
		});
		Assert.Equal(".", Tile(cell));
		Assert.Equal(2, Count(console, "(sound: xMark)"));
	}

	[Fact]
	public void FillingEveryAnswerCellClearsTheBoardThenIgnoresClicks()
	{
		NewGame();
		Assert.Contains("(sound: clear)", Play.Console(Solve));
		Assert.True(Board.isClear);
		Assert.All(Cells(1), cell => Assert.Equal("@", Tile(cell)));
		Assert.All(Cells(0), cell => Assert.Equal(".", Tile(cell)));
		Assert.Equal(Cells(1).Count, Board.filledTileCount);
		// Once cleared, a click on an empty cell prints no sound, leaves the tile unknown and adds
		// no miss.
		Assert.Equal("", Play.Console(() => Click("left", Cells(0)[0])));
		Assert.Equal(".", Tile(Cells(0)[0]));
		Assert.Equal(0, Board.missCount);
	}

	[Fact]
	public void LifeDropsByOneAMiss()
	{
		NewGame();
		Assert.Equal("Life / 3", Text("LifeText"));
		Click("left", Cells(0)[0]);
		Assert.Equal("Life / 2", Text("LifeText"));
	}

	[Fact]
	public void TimerCountsFromTheGameSceneAndStopsAtClear()
	{
		NewGame();
		Assert.Equal("Time / 0:00", Text("TimeText"));
		// After just over a second one frame shows 0:01, or 0:02 if the frame runs late.
		Thread.Sleep(1100);
		Player.Frame();
		Assert.Matches(@"^Time / 0:0[12]$", Text("TimeText"));
		Solve();
		string cleared = Text("TimeText");
		Thread.Sleep(1100);
		Player.Frame();
		Assert.Equal(cleared, Text("TimeText"));
	}

	[Fact]
	public void ClearTextShowsTheDateAndPlaysItsAnimation()
	{
		NewGame();
		Assert.Equal("", Text("ClearText"));
		Solve();
		Assert.Equal($"<{today:yyyy/MM/dd} CLEAR!>", Text("ClearText"));
		Assert.Equal("ClearText_Animation", GameObject.Find("ClearText").GetComponent<Animator>().state);
	}

	[Fact]
	public void WheelClickCopiesTheShareText()
	{
		NewGame();
		Assert.Equal("", Text("ShareTextCopy"));
		Solve();
		Assert.Equal("Wheel click to copy", Text("ShareTextCopy"));
		// Fixing the clear time makes the shared text predictable.
		TimeTextDirector.clearMinutes = 1; // cleared at 1:05
		TimeTextDirector.clearSeconds = 5;
		Assert.True(Host.Command("wheel"));
		Assert.Equal("Copyed!", Text("ShareTextCopy"));
		// The share percent is filled answer cells over 65, truncated; e.g. 26 cells give 40.
		int percent = (int)(Cells(1).Count / 65f * 100);
		Assert.Matches($"^🔷Daily nonogram🔷\r\n🔔{today:yyyy/MM/dd}\r\n🕒1:05 / (🟦|🟩|🟨){percent}% / ❤️❤️❤️\r\n\r\n"
			+ "https://nonogram.example/Daily_nonogram.exe$", GUIUtility.systemCopyBuffer);
	}
}
