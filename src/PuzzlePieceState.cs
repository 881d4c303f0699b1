/*
 * Holds the saved state of one piece for XML: its id, a container code (0 field, 1 scroller, 2
 * filter), its grid coordinates and its rotation. Update copies them from the attached piece;
 * Restore applies them back to it.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlType("PuzzlePieceState")]
public class PuzzlePieceState
{

    protected PuzzlePiece _piece;

    [XmlAttribute("id")]
    public int id;

    [XmlAttribute("container")]
    public int container;

    [XmlElement("Position")]
    public Vector2 position;

    [XmlElement("Rotation")]
    public int rotation;

    public PuzzlePieceState() { }

    public PuzzlePieceState(int container, Vector2 position)
	{
        this.container = container;
        this.position = position;
    }

    public PuzzlePieceState(PuzzlePiece piece)
    {
        AttachPiece(piece);
    }

    public void AttachPiece(PuzzlePiece piece)
    {
        _piece = piece;
    }

    public void Restore()
    {
        // The piece is hidden first, so the moves below are not seen; field pieces then fade in,
        // and all others become visible at once.
        _piece.ChangeAplha(0);
        _piece.putToContainer(container, true);
        _piece.setCoordinates(position);
        _piece.pieceRotation.RotateBySaveGame((PuzzleGame.Game.Piece.RotationDirection)rotation);

        if (container == 0)
        {
            _piece.OffShadow();
            _piece.PlayTweenAlpha();
        }
        else
        {
            _piece.ChangeAplha(1);
        }
    }

    public void Update()
    {
        id = _piece.getID();

        position = _piece.getCoordinates();
        // An overlay piece has onField set, so it is saved as container 0.
        container = _piece.onField ? 0 : (_piece.isFiltered ? 2 : 1);
        rotation = _piece.pieceRotation.CurrentRotationInDegrees;
    }
}
