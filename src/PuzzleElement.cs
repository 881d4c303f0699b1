using UnityEngine;

/// <summary>
/// <c>PuzzleElement</c> represents the base class for puzzle-aware obects.
/// RecatngkeObject derivatives can be puzzle-unaware, <c>PuzzleElement</c>s know what exactly puzzle instance tey belong to.
/// </summary>
public class PuzzleElement : RectangleObject
{
    public Puzzle puzzle;
    /// <summary>
    /// Piece side length in pixels used on the scroller; pieceSizeWhenOnField is the field size
    /// divided by the scale factor.
    /// </summary>
    public static float presetPieceSizeWhenOnScroller = 48;
    protected float pieceSizeWhenOnField;
    protected bool isPieceInScrollerShouldBeShrinked = true;

    public PuzzleElement(int id, Puzzle pzl, Transform container)
        : base(id, container)
    {
        puzzle = pzl;
        setSize(PuzzleGrid.getPiecePixelSize());
        // The field size is read after setSize, so it reflects the grid piece size in unscaled
        // units.
        pieceSizeWhenOnField = _widget.width / ScaleFactorBehaviour.instance.GetScaleFactor();
    }

    public override string getNamePrefix()
    {
        return "piece_";
    }

    public int getID()
    {
        return _id;
    }

    /// <summary>
    /// Changes the object size to an arbitrary <param name="size">value</param>
    /// </summary>
    protected float setFitMode(float size)
    {
        // The value is truncated to an int for the widget, but the unrounded float is returned.
        setSize((int)size);
        return size;
    }

    /// <summary>
    /// Shortcut method that calls <see cref="setFitMode(float)"/> with preset value.
    /// </summary>
    protected float setFitModeToField()
    {
        return setFitMode(pieceSizeWhenOnField);
    }

    /// <summary>
    /// Shortcut method that calls <see cref="setFitMode(float)"/> with preset value.
    /// </summary>
    protected float setFitModeToScroller()
    {
        return setFitMode(presetPieceSizeWhenOnScroller);
    }
}
