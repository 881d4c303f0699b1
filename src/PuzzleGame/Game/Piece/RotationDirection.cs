/*
 * Piece rotations whose values are their angle to the right, in degrees.
 */
namespace PuzzleGame.Game.Piece
{
    public enum RotationDirection
    {
        NORMAL  = 0,
        RIGHT90 = 90,
        RIGHT180 = 180,
        RIGHT270 = 270,
    }
}
