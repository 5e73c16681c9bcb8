/*
 * Turns a 0/1 answer grid indexed [x, y] into nonogram clues, giving each line's consecutive
 * filled runs in order. Rows are listed from the top (highest y) down and each is read left to
 * right. Columns are listed left to right and each is read top to bottom, matching Board's
 * row-major search and hint drawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Random = System.Random;

public static class HintUtil
{
    public static List<List<int>> GenerateRowHints(int[,] answerBoard, int size)
    {
        List<List<int>> rowHints = new List<List<int>>();
        for (int row = size - 1; row >= 0; row--)
        {
            List<int> hint = new List<int>();
            int count = 0;
            for (int col = 0; col < size; col++)
            {
                // Example: a row of 1,1,0,1,0,0,1 gives [2,1,1], and a row with no filled cell
                // gives an empty list.
                if (answerBoard[col, row] == 1)
                {
                    count++;
                }
                else if (count > 0)
                {
                    hint.Add(count);
                    count = 0;
                }
            }
            // Closes a run that reaches the far edge of the row.
            if (count > 0)
            {
                hint.Add(count);
            }
            rowHints.Add(hint);
        }
        return rowHints;
    }

	public static List<List<int>> GenerateColumnHints(int[,] answerBoard, int size)
    {
        List<List<int>> columnHints = new List<List<int>>();
        for (int col = 0; col < size; col++)
        {
            List<int> hint = new List<int>();
            int count = 0;
            for (int row = size - 1; row >= 0; row--)
            {
                if (answerBoard[col, row] == 1)
                {
                    count++;
                }
                else if (count > 0)
                {
                    hint.Add(count);
                    count = 0;
                }
            }
            if (count > 0)
            {
                hint.Add(count);
            }
            columnHints.Add(hint);
        }
        return columnHints;
    }
}
