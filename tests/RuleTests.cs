/*
 * Checks the rules under the jobs: the hint lists HintUtil builds, Board's count of boards that
 * fit some hints, and the edge cases of clear, life and the share text. Boards are written as
 * pictures through Drawn.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

// The rules and branches the jobs rest on.
public class RuleTests
{
	// A board as drawn, top row first, '#' for a filled cell; indexed [x, y] with y = 0 at the bottom.
	static int[,] Drawn(params string[] rows)
	{
		int[,] board = new int[7, 7];
		for (int x = 0; x < 7; x++)
			for (int y = 0; y < 7; y++)
				board[x, y] = rows[6 - y][x] == '#' ? 1 : 0;
		return board;
	}

	static readonly int[,] known = Drawn(
		"##.###.",
		".......",
		"#.....#",
		"#......",
		".......",
		".......",
		"#######");

	[Fact]
	public void HintsReadRowsFromTheTopAndColumnsDownwardsWithGapsEdgesAndEmptyLines()
	{
		// Row 0 here is the top row, "##.###." giving 2 and 3; an empty line gives an empty list,
		// not a 0.
		Assert.Equal(new[] { new[] { 2, 3 }, new int[0], new[] { 1, 1 }, new[] { 1 }, new int[0], new int[0], new[] { 7 } },
			HintUtil.GenerateRowHints(known, 7).Select(hint => hint.ToArray()));
		// Columns read downwards: column 0 is #, ., #, #, ., ., # from the top, giving 1, 2, 1.
		Assert.Equal(new[] { new[] { 1, 2, 1 }, new[] { 1, 1 }, new[] { 1 }, new[] { 1, 1 }, new[] { 1, 1 }, new[] { 1, 1 }, new[] { 1, 1 } },
			HintUtil.GenerateColumnHints(known, 7).Select(hint => hint.ToArray()));
	}

	[Fact]
	public void SolutionCountIsOneForAUniqueBoardAndMoreForHintsTwoBoardsShare()
	{
		Host.Load("Title");
		// No frame runs after this, so the Board's Start never runs; only its solution counter is
		// used.
		Board board = new GameObject("Board").AddComponent<Board>();
		Assert.Equal(1, Solutions(board, Drawn(Enumerable.Repeat("#######", 7).ToArray())));
		// Two diagonal cells give each of two rows and two columns a single 1, which the mirrored
		// diagonal also fits, so two boards.
		Assert.Equal(2, Solutions(board, Drawn(".......", ".......", ".......", ".......", ".......", ".#.....", "#......")));
	}

	[Fact]
	public void ClearHoldsWithMarksOnEmptyCellsButNotWithAnXOnAnAnswerCell()
	{
		NewGame();
		(int x, int y) marked = Cells(1)[0];
		Click("right", marked);
		Cells(1).Skip(1).ToList().ForEach(cell => Click("left", cell));
		Assert.False(Board.isClear);
		Click("right", marked);
		Click("right", Cells(0)[0]);
		Click("left", Cells(0)[1]);
		Click("left", marked);
		Assert.True(Board.isClear);
	}

	[Fact]
	public void LifeStopsAtZeroInRedAndThreeMissesClearWithAQuestionMark()
	{
		NewGame();
		Cells(0).Take(4).ToList().ForEach(cell => Click("left", cell));
		Assert.Equal("Life / 0", Text("LifeText"));
		Assert.Equal(new Color(0.75f, 0.25f, 0.25f, 1f), GameObject.Find("LifeText").GetComponent<TextMeshProUGUI>().color);
		Solve();
		Assert.EndsWith(" CLEAR?>", Text("ClearText"));
	}

	[Fact]
	public void ShareRankAndHeartsChangeAtTheirBoundaries()
	{
		NewGame();
		Solve();
		TimeTextDirector.clearMinutes = 0;
		// 100 seconds is printed as "0:100", with no carry into minutes.
		TimeTextDirector.clearSeconds = 100;
		// Each case sets the filled count and misses directly and checks the rank mark and hearts
		// that the wheel copy then shows.
		var cases = new (float filled, int misses, string shown)[]
		{
			(20, 0, "🟦20% / ❤️❤️❤️"), (21, 1, "🟩21% / ❤️❤️"), (41, 2, "🟨41% / ❤️"),
			(61, 3, "🟧61% / ❤️‍🩹"), (81, 4, "🟥81% / ❤️‍🩹"), (101, 0, "🏆101% / ❤️❤️❤️"),
		};
		foreach ((float filled, int misses, string shown) in cases)
		{
			Board.filledTileCount = filled;
			Board.missCount = misses;
			Assert.True(Host.Command("wheel"));
			Assert.Contains($"🕒0:100 / {shown}\r\n", GUIUtility.systemCopyBuffer);
		}
	}
}
