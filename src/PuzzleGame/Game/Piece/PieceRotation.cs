/*
 * Stores a piece's turn as a RotationDirection whose integer value is its angle in degrees.
 * SetRotation is the one place that stores the turn, sets the transform and refreshes the shadow.
 * Turn animates a quarter turn from the current angle and then commits the new angle through
 * SetRotation.
 */
using System.Collections;
using UnityEngine;

namespace PuzzleGame.Game.Piece
{
    /// <summary>
    /// A piece's turn in steps of 90 degrees clockwise. With rotation on, a click on a piece on the
    /// field turns its whole group; a piece is right only when not turned.
    /// </summary>
    public class PieceRotation : MonoBehaviour
    {
        /// <summary>
        /// Static and shared by all pieces; Puzzle.Awake sets it from the game state.
        /// </summary>
        public static bool IsRotationEnabled;

        public bool IsRotating;
        public float duration = 0.2f;

        private PuzzlePiece _piece;
        private PuzzlePieceSprite _sprite;
        private RotationDirection _rotation = RotationDirection.NORMAL;

        /// <summary>
        /// Must run before any rotation, because SetRotation uses _sprite.
        /// </summary>
        public void Init(PuzzlePiece piece, PuzzlePieceSprite sprite, PiecesGroup group)
        {
            _piece = piece;
            _sprite = sprite;
        }

        public RotationDirection CurrentRotation
        {
            get { return _rotation; }
        }

        public int CurrentRotationInDegrees
        {
            get { return (int)_rotation; }
        }

        public bool IsRightRotation
        {
            get { return _rotation == RotationDirection.NORMAL; }
        }

        public void RotateByGroup(RotationDirection rotation)
        {
            SetRotation(rotation);
        }

        public void RotateBySaveGame(RotationDirection rotation)
        {
            SetRotation(rotation);
        }

        private void SetRotation(RotationDirection rotation)
        {
            _rotation = rotation;
            // Clockwise on screen, the same sense PuzzleGrid.RotateCoordinates(-degrees) turns offsets.
            transform.rotation = Quaternion.Euler(0f, 0f, -(int)rotation);
            // Runs after the new angle is stored, so the shadow's offset is worked out for the new
            // turn.
            _sprite.UpdateShadow();
        }

        void OnClick()
        {
            // Only pieces on the field that are neither disabled nor being dragged can turn.
            if (IsRotationEnabled && !IsRotating && _piece.onField && !_piece.draggable.isDisabled && !_piece.draggable.IsPicked())
            {
                StartCoroutine(Turn());
            }
        }

        private IEnumerator Turn()
        {
            PiecesGroup group = _piece.getGroup();
            group.RotateGroup(_piece);

            float from = CurrentRotationInDegrees;
            for (float time = 0; time < duration; time += Time.deltaTime)
            {
                // The angle is negated for a clockwise turn: from 90 at half the duration gives
                // 135, applied as -135.
                transform.rotation = Quaternion.Euler(0f, 0f, -(from + 90f * time / duration));
                yield return null;
            }

            // The loop stops before time reaches duration, so the exact angle is set here; 270
            // plus 90 wraps to 0.
            SetRotation((RotationDirection)((CurrentRotationInDegrees + 90) % 360));
            group.ReleaseRotatingGroup();
            IsRotating = false;
        }
    }
}
