/*
 * Holds static game settings that every scene reads and writes: the selected mode, puzzle index,
 * rotation flag, picture aliases and a new-game flag. getPiecesCount turns the current mode into a
 * grid size, picking one of two tables by ScreenSizeHelper.NeedChangeScreenSize. StartGame loads
 * the "main" scene, and values set before it keep their state because static fields survive scene
 * loads.
 */
using UnityEngine;

public static class GameState
{
    public static bool isStartedNewGame = false;
	/// <summary>
	/// Nine is the number of cases 0 through 8 in getPiecesCount, which also handles -1.
	/// </summary>
	public static int TotalModes = 9;
	public static string PictureSetAlias = string.Empty;
	public static string PicturePackageAlias = string.Empty;

	/// <summary>
	/// Reached only through GetIndex/SetIndex, and _puzzleRotation only through
	/// GetRotation/SetRotation.
	/// </summary>
	private static int _puzzleIndex = 0;
	private static bool _puzzleRotation = false;
    /// <summary>
    /// The Mode setter takes any int without a range check, so values outside -1..8 fall back to
    /// the 20 x 12 default.
    /// </summary>
    private static int mode = 0;
    public static int Mode
    {
        get { return mode; }
        set { mode = value; }
    }

    /// <summary>
    /// Returns the grid as {counts[0], counts[1]}. Mode 2 on a normal screen gives 11 x 6 = 66
    /// pieces. Any mode without a case keeps 20 x 12.
    /// </summary>
    public static int[] getPiecesCount()
    {
        // A new array is built on each call, so a caller may change it without affecting later
        // calls.
        int[] counts = new int[] {20, 12};
        // For modes 1 to 8 this table gives what the other table gives for the mode one lower. For
        // example, mode 3 gives 11 x 6 here and 13 x 8 on a normal screen.
        if (ScreenSizeHelper.NeedChangeScreenSize())
        {
            switch (mode)
            {
                // Mode -1 gives the smallest grid on both tables, 3 x 2 = 6 pieces.
                case -1:
                    counts[0] = 3;
                    counts[1] = 2;
                    break;
                case 0:
                    counts[0] = 5;
                    counts[1] = 3;
                    break;
                case 1:
                    counts[0] = 7;
                    counts[1] = 4;
                    break;
                case 2:
                    counts[0] = 9;
                    counts[1] = 5;
                    break;
                case 3:
                    counts[0] = 11;
                    counts[1] = 6;
                    break;
                case 4:
                    counts[0] = 13;
                    counts[1] = 8;
                    break;
                case 5:
                    counts[0] = 15;
                    counts[1] = 10;
                    break;
                case 6:
                    counts[0] = 18;
                    counts[1] = 11;
                    break;
                case 7:
                    counts[0] = 20;
                    counts[1] = 13;
                    break;
                case 8:
                    counts[0] = 22;
                    counts[1] = 15;
                    break;
            }
        }
        else
        {
            switch (mode)
            {
                case -1:
                    counts[0] = 3;
                    counts[1] = 2;
                    break;
                case 0:
                    counts[0] = 7;
                    counts[1] = 4;
                    break;
                case 1:
                    counts[0] = 9;
                    counts[1] = 5;
                    break;
                case 2:
                    counts[0] = 11;
                    counts[1] = 6;
                    break;
                case 3:
                    counts[0] = 13;
                    counts[1] = 8;
                    break;
                case 4:
                    counts[0] = 15;
                    counts[1] = 10;
                    break;
                case 5:
                    counts[0] = 18;
                    counts[1] = 11;
                    break;
                case 6:
                    counts[0] = 20;
                    counts[1] = 13;
                    break;
                case 7:
                    counts[0] = 22;
                    counts[1] = 15;
                    break;
                case 8:
                    // The largest grid, 24 x 16 = 384 pieces.
                    counts[0] = 24;
                    counts[1] = 16;
                    break;
            }
        }
        return counts;
    }

	public static bool GetRotation()
	{
        return _puzzleRotation;
	} 

	public static void SetRotation(bool rotation)
	{
		_puzzleRotation = rotation;
	} 

	public static int GetIndex()
	{
		return _puzzleIndex;
	} 
	
	/// <summary>
	/// The index is stored unchecked.
	/// </summary>
	public static void SetIndex(int index)
	{
		_puzzleIndex = index;
	}
	
	public static void StartGame()
	{
		// Loads the scene named "main" by name.
		Application.LoadLevel ("main");
	}
}
