// The console start: does the host's part of Unity for the game's scripts. It builds the Title
// and Game scenes as their scene files would, runs the player loop, turns typed commands into
// mouse clicks and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Printed in place of the screen for any line that Command rejects; a cell is given as board x
	/// and y, not as pixels.
	/// </summary>
	const string Commands = "commands: start | left X Y | right X Y | wheel   (cell 0 0 is bottom left)";
	/// <summary>
	/// The clipboard text as last printed, so that Screen prints the clipboard only on the call
	/// after it changes.
	/// </summary>
	static string shownClipboard = "";

	public static void Main()
	{
		// Each input line prints either the new screen or the command list; the loop ends when
		// standard input ends and ReadLine gives null.
		Load("Title");
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.WriteLine(Command(line) ? Screen() : Commands);
	}

	// Loads a scene and runs its first frame.
	public static void Load(string scene)
	{
		// Player.Load calls the registered builder for the scene, so both builders must be in the
		// table first; the frame after it runs every Start before anything is printed or clicked.
		Player.scenes["Title"] = BuildTitle;
		Player.scenes["Game"] = BuildGame;
		Player.Load(scene);
		Player.Frame();
	}

	// Runs one typed command and the frames after it; false, running nothing, for a bad command.
	public static bool Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int x = 0, y = 0;
		// True only for exactly three words whose last two parse as integers, so "left 2" or "left
		// 2 3 4" fall to default; x and y are read only when this holds.
		bool cell = words.Length == 3 && int.TryParse(words[1], out x) && int.TryParse(words[2], out y);
		switch (words.FirstOrDefault())
		{
			case "start" when words.Length == 1:
				// In the Game scene there is no StartButton, so "start" does nothing there yet
				// still counts as a good command and settles.
				GameObject.Find("StartButton")?.GetComponent<StartButton>().OnClick(); // the Button's onClick
				break;
			case "left" when cell:
				Input.Click(0, CellToScreen(x, y));
				break;
			case "right" when cell:
				Input.Click(1, CellToScreen(x, y));
				break;
			case "wheel" when words.Length == 1:
				// The middle button is clicked at the last clicked point, since the wheel command
				// takes no cell.
				Input.Click(2, Input.mousePosition);
				break;
			default:
				return false;
		}
		// Settling lets coroutines such as fades and a queued scene load finish, so the screen
		// shows where the command ends up.
		Settle();
		return true;
	}

	// Runs frames, about 60 a second, until no coroutine, click or scene load is waiting.
	public static void Settle()
	{
		// At least one frame always runs, because a click from Input.Click only becomes down at
		// the next frame's Input.NextFrame.
		do
		{
			Thread.Sleep(16);
			Player.Frame();
		} while (Player.Busy);
	}

	static Vector3 CellToScreen(int x, int y)
	{
		Camera camera = Camera.main;
		// Aims at the cell's centre relative to the camera: with the camera at (-5, -1) and 100
		// pixels a unit, cell (0, 0) gives (550, 150), which the stub camera maps back to world
		// (0.5, 0.5) and the tilemap floors to cell (0, 0).
		return new Vector3((x + 0.5f - camera.position.x) * camera.pixelsPerUnit,
			(y + 0.5f - camera.position.y) * camera.pixelsPerUnit, 0);
	}

	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		// Objects are listed in creation order; only non-empty texts appear, with their colour
		// when it is not opaque white and their Animator state when it has one.
		foreach (GameObject o in Player.Objects)
		{
			TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
			if (text == null || text.text == "") continue;
			screen.Append($"{o.name}: {text.text}");
			if (text.color != new Color(1, 1, 1, 1))
				screen.Append($"  (color {text.color.r:0.00} {text.color.g:0.00} {text.color.b:0.00})");
			string animation = o.GetComponent<Animator>()?.state;
			if (animation != null) screen.Append($"  [{animation}]");
			screen.AppendLine();
		}
		Tilemap map = GameObject.Find("Board")?.GetComponent<Tilemap>();
		// The grid covers the bounding box of every set tile, top row first, three characters a
		// column; a cell with no tile prints blank. The Count check keeps Min and Max off an empty
		// key set, which would throw.
		if (map != null && map.tiles.Count > 0)
		{
			int left = map.tiles.Keys.Min(c => c.x), right = map.tiles.Keys.Max(c => c.x);
			int bottom = map.tiles.Keys.Min(c => c.y), top = map.tiles.Keys.Max(c => c.y);
			screen.Append("   ");
			for (int x = left; x <= right; x++) screen.Append($"{x,3}");
			screen.AppendLine();
			for (int y = top; y >= bottom; y--)
			{
				screen.Append($"{y,3}");
				for (int x = left; x <= right; x++)
					screen.Append($"{map.tiles.GetValueOrDefault(new Vector3Int(x, y, 0))?.name,3}");
				screen.AppendLine();
			}
		}
		if (GUIUtility.systemCopyBuffer != shownClipboard)
		{
			shownClipboard = GUIUtility.systemCopyBuffer;
			screen.AppendLine("Clipboard:").AppendLine(shownClipboard);
		}
		return screen.ToString();
	}

	static void BuildTitle()
	{
		MainCamera();
		GameObject startText = new GameObject("StartText");
		startText.AddComponent<TextMeshProUGUI>();
		startText.AddComponent<Animator>();
		GameObject button = new GameObject("StartButton");
		button.AddComponent<AudioSource>().clip = new AudioClip { name = "start" };
		// The title's panel starts clear (alpha 0) for StartButton to fade out; the game's panel
		// starts opaque (alpha 1) for FadeInScene to fade in.
		button.AddComponent<StartButton>().fadePanel = FadePanel(0);
	}

	static void BuildGame()
	{
		MainCamera();
		Text("DateText").AddComponent<DateDirector>(); // before Board, whose Start reads DateDirector.date
		GameObject boardObject = new GameObject("Board");
		boardObject.AddComponent<Tilemap>();
		AudioSource audio = boardObject.AddComponent<AudioSource>();
		Board board = boardObject.AddComponent<Board>();
		board.unknownTile = Tile(".");
		board.filledTile = Tile("#");
		board.xMarkedTile = Tile("x");
		board.xMarkedMissTile = Tile("*");
		board.filledCorrectTile = Tile("@");
		// Set by field name through Serialize, which throws if Board has no field of that name,
		// since GetField then gives null.
		for (int n = 0; n <= 7; n++) Serialize(board, "numberTile_" + n, Tile(n.ToString()));
		Serialize(board, "a", audio);
		// The clip names are what AudioSource prints as "(sound: name)", which the tests count.
		foreach (string clip in new[] { "fill", "xMark", "clear" })
			Serialize(board, clip, new AudioClip { name = clip });
		Text("LifeText").AddComponent<LifeTextDirector>();
		Text("TimeText").AddComponent<TimeTextDirector>();
		Text("ShareTextCopy").AddComponent<ShareTextCopy>();
		GameObject clearText = Text("ClearText");
		clearText.AddComponent<Animator>();
		clearText.AddComponent<ClearTextDirector>();
		Image panel = FadePanel(1);
		panel.gameObject.AddComponent<FadeInScene>().fadePanel = panel;
	}

	/// <summary>
	/// With this position cell (0, 0) sits 5.5 and 1.5 units right of and above the screen origin.
	/// </summary>
	static void MainCamera() =>
		new GameObject("Main Camera").AddComponent<Camera>().position = new Vector3(-5, -1, -10);

	static GameObject Text(string name)
	{
		GameObject o = new GameObject(name);
		o.AddComponent<TextMeshProUGUI>();
		return o;
	}

	static Image FadePanel(float alpha)
	{
		Image image = new GameObject("FadePanel").AddComponent<Image>();
		image.color = new Color(0, 0, 0, alpha);
		return image;
	}

	/// <summary>
	/// The tile's name is the character Screen draws for it.
	/// </summary>
	static Tile Tile(string name) => new Tile { name = name };

	// Sets a serialized field, public or private, as Unity's scene loader does.
	static void Serialize(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.SetValue(target, value);
}
