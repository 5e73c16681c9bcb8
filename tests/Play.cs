using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

// The scripts keep their state in statics and the stand-in keeps one scene: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as the console start does: its scenes, its typed commands, its frames.
static class Play
{
	public static void NewGame()
	{
		// These statics carry over from the last test, so they are reset before the load.
		Board.isClear = false;
		Board.missCount = 0;
		Board.filledTileCount = 0;
		Host.Load("Game");
	}

	public static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
	public static Board GameBoard => GameObject.Find("Board").GetComponent<Board>();
	/// <summary>
	/// Null where the board has no tile, as past the hints.
	/// </summary>
	public static string Tile((int x, int y) cell) =>
		GameObject.Find("Board").GetComponent<Tilemap>().tiles.GetValueOrDefault(new Vector3Int(cell.x, cell.y, 0))?.name;

	public static int[,] Answer() =>
		(int[,])typeof(Board).GetField("answerBoard", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameBoard);

	// Board's own count of the boards that give this answer's hints.
	public static int Solutions(Board board, int[,] answer) =>
		(int)typeof(Board).GetMethod("CountSolutions", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(board, new object[] { HintUtil.GenerateRowHints(answer, 7), HintUtil.GenerateColumnHints(answer, 7) });

	// Cells (x, y) whose answer is filled (1) or empty (0).
	public static List<(int x, int y)> Cells(int answer)
	{
		int[,] board = Answer();
		List<(int x, int y)> cells = new List<(int x, int y)>();
		for (int x = 0; x < 7; x++)
			for (int y = 0; y < 7; y++)
				if (board[x, y] == answer) cells.Add((x, y));
		return cells;
	}

	public static void Click(string button, (int x, int y) cell) => Assert.True(Host.Command($"{button} {cell.x} {cell.y}"));
	public static void Solve() => Cells(1).ForEach(cell => Click("left", cell));

	// What the console shows while it plays (the sounds).
	public static string Console(Action play)
	{
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		// Restored in finally so a failed assert does not keep the console captured.
		try { play(); }
		finally { System.Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>
	/// Occurrences of part: "a b a" split on "a" gives three pieces, so 2.
	/// </summary>
	public static int Count(string text, string part) => text.Split(part).Length - 1;
}
