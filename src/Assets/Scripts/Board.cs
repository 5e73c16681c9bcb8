/*
 * Generates a daily nonogram on a Unity Tilemap and runs play on it. Start seeds a System.Random
 * from the date value and draws random boards until the brute-force CountSolutions finds exactly
 * one solution for the hints HintUtil derives, or until 1000 attempts pass. It then draws the grid
 * and the hint numbers. Clicks change boardState through SetTileState, which redraws every cell.
 * DrawBoard also checks the answer and, on a match, sets the static isClear, plays the clear sound
 * and counts the filled answer cells. The statics isClear, missCount, filledTileCount and seed are
 * read by the other scene scripts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Random = System.Random;

/// <summary>
/// Cell states are stored as ints in boardState. Unknown is 0 and Filled is 1, so they compare
/// directly with answerBoard's 0/1 values in AnswerCheck and FilledTileCount.
/// </summary>
public enum TileState
{
    Unknown,
    Filled,
    XMarked,
    XMarkedMiss
}




public class Board : MonoBehaviour
{
	/// <summary>
	/// Grid width and height. Hint drawing has number tiles only for 0 through 7, so a block longer
	/// than 7 would not be drawn.
	/// </summary>
	public int size = 7;
    public Tile unknownTile;
    public Tile filledTile;
    public Tile xMarkedTile;
    public Tile xMarkedMissTile;
    public Tile filledCorrectTile;
    public Tile numberTile_0;
    public Tile numberTile_1;
    public Tile numberTile_2;
    public Tile numberTile_3;
    public Tile numberTile_4;
    public Tile numberTile_5;
    public Tile numberTile_6;
    public Tile numberTile_7;

    /// <summary>
    /// Shared with other scripts. isClear stops input here and freezes the timer and life displays,
    /// missCount counts wrong left clicks, and filledTileCount is the number of filled answer cells
    /// used for the share score.
    /// </summary>
    public static bool isClear = false;
    public static int missCount = 0;
    public static float filledTileCount = 0;

    private Tilemap tilemap;

    /// <summary>
    /// Both arrays are indexed [x, y] in tilemap cell coordinates. boardState holds TileState ints,
    /// and answerBoard holds 1 for a filled cell and 0 otherwise.
    /// </summary>
    private int[,] boardState;
    private int[,] answerBoard;

	/// <summary>
	/// When true, clicks are ignored and miss-marked cells draw as unknown tiles.
	/// </summary>
	private bool showAnswer = false;


    // オーディオクリップ
	[SerializeField]
  	AudioSource a;
    [SerializeField]
  	AudioClip fill;
    [SerializeField]
  	AudioClip xMark;
    [SerializeField]
  	AudioClip clear;

    public static int seed;
  


    void Start()
    {
        tilemap = GetComponent<Tilemap>();
        boardState = new int[size, size];
        answerBoard = new int[size, size];
        // The seed is the date integer DateDirector stores, so the same day produces the same
        // sequence of candidate boards and therefore the same puzzle.
        seed = DateDirector.date; 
        Random randomGenerator = new Random(seed);

        List<List<int>> rowHints,colHints;
        int solutionCount;
        int attemptCount = 0;
        // Each attempt draws a fresh board from the same generator. Only a board whose hints allow
        // exactly one solution is accepted, because clicks are judged against answerBoard and a
        // second solution would leave some cells undecidable from the hints.
        do
        {
            Debug.Log("Generating new board...");
            GenerateAnswerBoard(randomGenerator);
            rowHints = HintUtil.GenerateRowHints(answerBoard,size);
            colHints = HintUtil.GenerateColumnHints(answerBoard,size);
            solutionCount = CountSolutions(rowHints, colHints);
            Debug.Log($"Solution count: {solutionCount}");
            attemptCount++;

            // After 1000 attempts the last board is kept even though its solution count is not 1.
            if (attemptCount > 1000)
            {
                Debug.LogError("一意な盤面が見つかりませんでした。");
                break;  // 一定回数試しても一つの解が得られない場合、ループを抜ける
            }
        } while (solutionCount != 1);

        // InitializeBoard must run before DrawBoard, which reads boardState. DrawHints writes only
        // cells outside the 0..size-1 grid, so it does not overwrite board tiles.
        InitializeBoard();
        DrawBoard();
        DrawHints(rowHints,colHints);

        Debug.Log("Row Hints:");
        PrintHints(rowHints);

        Debug.Log("Column Hints:");
        PrintHints(colHints);
    }

    /// <summary>
    /// Counts the full boards that match both hint sets by trying every combination of per-row
    /// candidates, checking columns only once all rows are placed. The work is the product of the
    /// rows' candidate counts.
    /// </summary>
    private int CountSolutions(List<List<int>> rowHints, List<List<int>> colHints)
    {
        List<List<int[]>> rowCandidates = new List<List<int[]>>();
        for (int i = 0; i < size; i++)
        {
            rowCandidates.Add(GenerateLineCandidates(rowHints[i], size));
        }

        int solutionCount = 0;
        int[] currentBoard = new int[size * size];

        // Fills currentBoard row by row in row-major order, with row 0 taking the first row hint.
        // Each candidate overwrites its row's slots, so no undo is needed when backtracking.
        void Search(int row)
        {
            if (row == size)
            {
                if (CheckColumns(currentBoard, colHints))
                {
                    solutionCount++;
                }
                return;
            }

            foreach (var candidate in rowCandidates[row])
            {
                for (int i = 0; i < size; i++)
                {
                    currentBoard[row * size + i] = candidate[i];
                }
                Search(row + 1);
            }
        }

        Search(0);
        return solutionCount;
    }

    /// <summary>
    /// Lists every 0/1 line of the given length whose filled runs equal the hint in order. Example:
    /// hint [2,1] with length 4 gives 1,1,0,1 only, because shifting the first block right leaves
    /// no room for the second. An empty hint yields one all-zero line.
    /// </summary>
    private List<int[]> GenerateLineCandidates(List<int> hint, int length)
    {
        List<int[]> candidates = new List<int[]>();
        GenerateLineCandidatesRecursive(hint, 0, new List<int>(), length, candidates);
        return candidates;
    }

    private void GenerateLineCandidatesRecursive(List<int> hint, int hintIndex, List<int> line, int length, List<int[]> results)
    {
        // All blocks are placed, so the rest of the line is padded with empty cells.
        if (hintIndex == hint.Count)
        {
            while (line.Count < length) line.Add(0);
            results.Add(line.ToArray());
            return;
        }

        // A block after another needs at least one empty cell between them, while the first block
        // may start at the edge.
        int minSpaceBefore = (line.Count == 0) ? 0 : 1;
        // The loop stops once the current block no longer fits. Branches that later cannot fit the
        // remaining blocks add no result.
        for (int spaceBefore = minSpaceBefore; line.Count + spaceBefore + hint[hintIndex] <= length; spaceBefore++)
        {
            // Copies the line so each gap choice extends its own list.
            List<int> newLine = new List<int>(line);
            for (int i = 0; i < spaceBefore; i++)
            {
                newLine.Add(0);
            }
            for (int i = 0; i < hint[hintIndex]; i++)
            {
                newLine.Add(1);
            }

            GenerateLineCandidatesRecursive(hint, hintIndex + 1, newLine, length, results);
        }
    }

    /// <summary>
    /// Rebuilds each column's run lengths from top to bottom of the row-major board and compares
    /// their count and order with the hint, returning false on the first mismatch. Example: a
    /// column of 1,1,0,1,0,0,0 gives [2,1].
    /// </summary>
    private bool CheckColumns(int[] board, List<List<int>> colHints)
    {
        for (int i = 0; i < size; i++)
        {
            List<int> hint = colHints[i];
            List<int> columnBlocks = new List<int>();
            int blockLength = 0;

            for (int j = 0; j < size; j++)
            {
                if (board[j * size + i] == 1)
                {
                    blockLength++;
                }
                else if (blockLength > 0)
                {
                    columnBlocks.Add(blockLength);
                    blockLength = 0;
                }
            }
            // A run that touches the bottom edge has no closing empty cell, so it is added here.
            if (blockLength > 0)
            {
                columnBlocks.Add(blockLength);
            }

            if (columnBlocks.Count != hint.Count)
            {
                return false;
            }
            for (int j = 0; j < hint.Count; j++)
            {
                if (columnBlocks[j] != hint[j])
                {
                    return false;
                }
            }
        }
        return true;
    }

     /// <summary>
     /// Each cell is filled with a chance of about one half. The whole array is overwritten, so
     /// retries need no clearing.
     /// </summary>
     void GenerateAnswerBoard(Random randomGenerator)
    {
        Debug.Log($"Using seed: {seed}");
        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                answerBoard[y, x] = randomGenerator.NextDouble() > 0.5 ? 1: 0;
            }
        }
    }
    private void PrintHints(List<List<int>> hints)
    {
        foreach (var hint in hints)
        {
            Debug.Log(string.Join(" ", hint));
        }
    }

    
    /// <summary>
    /// A left click plays the fill sound and then tries the cell, and a right click does the same
    /// with the mark sound. Both sounds play even when the click lands outside the grid.
    /// </summary>
    void Update()
    {
        if (isClear)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) && !showAnswer)
        {
            Fill();
            HandleLeftClick();
        }
        if (Input.GetMouseButtonDown(1) && !showAnswer)
        {
            XMark();
            HandleRightClick();

        }
    }

    /// <summary>
    /// On a Filled cell, a left click returns it to Unknown. On an Unknown cell it reveals the
    /// truth: a filled answer cell becomes Filled, and an empty one becomes a miss mark and costs a
    /// miss. X-marked and miss-marked cells ignore left clicks.
    /// </summary>
    private void HandleLeftClick()
    {
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int cellPosition = tilemap.WorldToCell(worldPoint);

            // Ensure the clicked position is within bounds
            if (cellPosition.x >= 0 && cellPosition.x < size && cellPosition.y >= 0 && cellPosition.y < size)
            {
                // boardState is indexed by the tilemap cell directly because the grid occupies
                // cells 0..size-1.
                TileState currentState = (TileState)boardState[cellPosition.x, cellPosition.y];
                if (currentState == TileState.Filled)
                {
                    SetTileState(cellPosition.x, cellPosition.y, TileState.Unknown);
                }
                else if (currentState == TileState.Unknown)
                {
                    if (answerBoard[cellPosition.x, cellPosition.y] == 1)
                    {
                        SetTileState(cellPosition.x, cellPosition.y, TileState.Filled);
                    }
                    else
                    {
                        SetTileState(cellPosition.x, cellPosition.y, TileState.XMarkedMiss);
                        missCount++;
                        Debug.Log("Not Correct...");
                        Debug.Log($"Miss Count: {missCount}");
                    }
                }
 
            }
    }
    /// <summary>
    /// A right click toggles between Unknown and XMarked without checking the answer. Filled and
    /// miss-marked cells are left alone.
    /// </summary>
    private void HandleRightClick()
    {
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int cellPosition = tilemap.WorldToCell(worldPoint);

            // Ensure the clicked position is within bounds
            if (cellPosition.x >= 0 && cellPosition.x < size && cellPosition.y >= 0 && cellPosition.y < size)
            {
                TileState currentState = (TileState)boardState[cellPosition.x, cellPosition.y];
                if (currentState == TileState.XMarked)
                {
                    SetTileState(cellPosition.x, cellPosition.y, TileState.Unknown);
                }
                else if (currentState == TileState.Unknown)
                {
                    SetTileState(cellPosition.x, cellPosition.y, TileState.XMarked);

                }
            }
    }
	
	public void Fill(){
		a.PlayOneShot(fill);
	}
	
	public void XMark(){
		a.PlayOneShot(xMark);
	}
    
    public void Clear(){
		a.PlayOneShot(clear);
	}
	
    private void InitializeBoard()
    {
        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                boardState[x, y] = (int)TileState.Unknown;
            }
        }
    }

    /// <summary>
    /// The board is solved when every cell's state equals the answer value, with either X mark on
    /// an empty answer cell also counting as a match. Unknown (0) on an empty cell matches as well,
    /// so only the answer cells need filling. For example, answer 1 with state Unknown fails.
    /// </summary>
    private bool AnswerCheck()
    {
        bool flag = true;
        for (int row = 0; row < size; row++){
            for (int col = 0; col < size; col++){
                if (boardState[row, col] != answerBoard[row, col])
                {
                    // 不適切な状態をチェック
                    if (boardState[row, col] == (int)TileState.XMarkedMiss && answerBoard[row, col] == 0) continue;
                    if (boardState[row, col] == (int)TileState.XMarked && answerBoard[row, col] == 0) continue;
                    flag = false;
                    // The break leaves only the column loop. Later rows still run but cannot reset
                    // flag to true.
                    break;
                }   
            }
        }
        return flag;
    }

    /// <summary>
    /// Repaints every grid cell from boardState, or from answerBoard once AnswerCheck passes. A
    /// solved board therefore shows answer cells with filledCorrectTile and empty cells as unknown
    /// tiles, removing any X marks.
    /// </summary>
    private void DrawBoard()
	{
        for (int row = 0; row < size; row++)
        {
            for (int col = 0; col < size; col++)
            {
                Tile tileToDraw = unknownTile;
				int IntState;
				// AnswerCheck is re-run for each cell, but its result does not change within one
				// redraw.
				if (AnswerCheck()){
					isClear = true;
					IntState = answerBoard[row,col]; //解けたら答えの表示にする
				}else{
					IntState = boardState[row, col];
				}
				
				TileState boardTileState = (TileState)IntState;
                
                switch (boardTileState)
                {
                    case TileState.Unknown:
                        tileToDraw = unknownTile;
                        break;
                    case TileState.Filled:
                    	if(isClear){
							tileToDraw = filledCorrectTile;//解けたらかっこいい画像にする
						}else{
							tileToDraw = filledTile;
						}
                        break;
                    case TileState.XMarked:
                        tileToDraw = xMarkedTile;
                        break;
                    case TileState.XMarkedMiss:
                        if(showAnswer){
							tileToDraw = unknownTile;
						}else{
							tileToDraw = xMarkedMissTile;
						}
                        break;
                }

                tilemap.SetTile(new Vector3Int(row, col, 0), tileToDraw);
            }
        }
		//クリア時の処理
		if(isClear){
			Debug.Log("Clear!!");
			Clear();
			FilledTileCount();
			Debug.Log(filledTileCount);
		}
		
    }

	/// <summary>
	/// Adds the number of answer cells equal to 1 to the static filledTileCount, which
	/// ShareTextCopy divides by the clear time.
	/// </summary>
	void FilledTileCount(){//埋まったTile総数をカウントするよ
        for (int row = 0; row < size; row++){
            for (int col = 0; col < size; col++){
				if (answerBoard[row, col] == (int)TileState.Filled){
					filledTileCount++;
				}
			}
		}
	}
    /// <summary>
    /// Row hints are listed from the top row, so they are reversed to line up with tilemap y.
    /// Within a row the last block is drawn at x = -1 and earlier blocks further left; for example,
    /// [3,1] puts 1 at x = -1 and 3 at x = -2. Column hints stack upward from y = size with the
    /// last block lowest. An empty hint draws a single 0.
    /// </summary>
    private void DrawHints(List<List<int>> rowHints, List<List<int>> colHints)
    {
        // 行のヒントを描画
        List<List<int>> rowHintsFromBottom = new List<List<int>>(rowHints);
        rowHintsFromBottom.Reverse();
        for (int y = 0; y < size; y++)
        {
            List<int> rowHint = rowHintsFromBottom[y];
            int hintIndex = 0;
            foreach (int hintNumber in rowHint.Reverse<int>())
            {
                // Values outside 0..7 have no tile and are skipped without advancing hintIndex.
                if (hintNumber >= 0 && hintNumber < 8)
                {
                    // ここで対応するタイルを配置
                    if (hintNumber == 0) tilemap.SetTile(new Vector3Int(-1 - hintIndex, y, 0), numberTile_0);
                    if (hintNumber == 1) tilemap.SetTile(new Vector3Int(-1 - hintIndex, y, 0), numberTile_1);
                    if (hintNumber == 2) tilemap.SetTile(new Vector3Int(-1 - hintIndex, y, 0), numberTile_2);
                    if (hintNumber == 3) tilemap.SetTile(new Vector3Int(-1 - hintIndex, y, 0), numberTile_3);
                    if (hintNumber == 4) tilemap.SetTile(new Vector3Int(-1 - hintIndex, y, 0), numberTile_4);
                    if (hintNumber == 5) tilemap.SetTile(new Vector3Int(-1 - hintIndex, y, 0), numberTile_5);
                    if (hintNumber == 6) tilemap.SetTile(new Vector3Int(-1 - hintIndex, y, 0), numberTile_6);
                    if (hintNumber == 7) tilemap.SetTile(new Vector3Int(-1 - hintIndex, y, 0), numberTile_7);
                    hintIndex++;
                }
            }
            if (hintIndex == 0)
            {
                tilemap.SetTile(new Vector3Int(-1, y, 0), numberTile_0);
            }
        }

        // 列のヒントを描画
        for (int x = 0; x < size; x++)
        {
            List<int> colHint = colHints[x];
            int hintIndex = 0;
            foreach (int hintNumber in colHint.Reverse<int>())
            {
                if (hintNumber >= 0 && hintNumber < 8)
                {
                    if (hintNumber == 0) tilemap.SetTile(new Vector3Int(x, size + hintIndex, 0), numberTile_0);
                    if (hintNumber == 1) tilemap.SetTile(new Vector3Int(x, size + hintIndex, 0), numberTile_1);
                    if (hintNumber == 2) tilemap.SetTile(new Vector3Int(x, size + hintIndex, 0), numberTile_2);
                    if (hintNumber == 3) tilemap.SetTile(new Vector3Int(x, size + hintIndex, 0), numberTile_3);
                    if (hintNumber == 4) tilemap.SetTile(new Vector3Int(x, size + hintIndex, 0), numberTile_4);
                    if (hintNumber == 5) tilemap.SetTile(new Vector3Int(x, size + hintIndex, 0), numberTile_5);
                    if (hintNumber == 6) tilemap.SetTile(new Vector3Int(x, size + hintIndex, 0), numberTile_6);
                    if (hintNumber == 7) tilemap.SetTile(new Vector3Int(x, size + hintIndex, 0), numberTile_7);
                    hintIndex++;
                }
            }
            if (hintIndex == 0)
            {
                tilemap.SetTile(new Vector3Int(x, size, 0), numberTile_0);
            }
        }
    }



    /// <summary>
    /// Out-of-range coordinates are ignored. Every accepted change redraws the whole board, which
    /// is where clear detection happens.
    /// </summary>
    public void SetTileState(int x, int y, TileState state)
    {
        if (x >= 0 && x < size && y >= 0 && y < size)
        {
            boardState[x, y] = (int)state; 
            DrawBoard();
        }
        
    }


	
}
