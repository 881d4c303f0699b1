/*
 * Tracks a set of puzzle pieces joined by id, whose movement, pick-up, merging and rotation act on
 * them together. Membership is an id array that only grows, and ids turn into pieces through
 * Puzzle.getPieces. catchNeighbors pulls in neighbor groups that sit in their solved position,
 * reassigns their pieces to this group, drops neighbor ids that are now members and may flash the
 * pieces. RotateGroup parents the members under one main piece and disables dragging.
 * ReleaseRotatingGroup must follow to copy the rotation, restore parents and dragging, and release
 * the main piece.
 */
using System.Collections.Generic;
using UnityEngine;

public class PiecesGroup
{
    private int _id;
    private Puzzle _puzzle;
    private PuzzlePiece _piece;
    /// <summary>
    /// Starts with one slot, which the constructor fills with the group's own id.
    /// </summary>
    private int[] _members = new int[] { 0 };
    private List<PuzzlePiece> rotatingPiece;
    private PuzzlePiece mainRotatingPiece;

    public PiecesGroup(int id, Puzzle puzzle, PuzzlePiece piece)
    {
        _id = id;
        _members[0] = id;
        _puzzle = puzzle;
        _piece = piece;
    }

    // Merges two groups into one.
    public static void merge(PiecesGroup group1, PiecesGroup group2)
    {
        // Both groups end up with the same ids, but each keeps its own array and no piece is
        // reassigned here.
        int[] all = ArrayWizard.Merge(group1.getMembers(), group2.getMembers());
        foreach (int victim in all) {
            group1.addMember(victim);
            // addMember skips ids already present, so shared members are not added twice.
            group2.addMember(victim);        
        }
    }

    /// <summary>
    /// Returns the group unique ID.
    /// </summary>
    /// <returns>The ID</returns>
    public int getID()
    {
        return _id;
    }

    /// <summary>
    /// Gets the size of the group.
    /// </summary>
    /// <returns>Group size</returns>
    public int getGroupSize()
    {
        return _members.Length;
    }

    public int getSquare() {
        return _members.Length + 1;
    }

    /// <summary>
    /// Returns the locked status of the group: if any of the members is locked - the whole group is locked for moving.
    /// </summary>
    /// <returns><c>true</c> if group is locked, <c>false</c> otherwise.</returns>
    public bool getLockedStatus()
    {
        bool groupLocked = false;
        PuzzlePiece[] pieces = getMemberPieces();
        foreach (PuzzlePiece victim in pieces)
        {
            // No early exit: every member is checked.
            groupLocked = groupLocked || victim.locked;
        }
        return groupLocked;
    }

    public bool hasMembers()
    {
        // No method here removes members, so after construction this stays true.
        return _members.Length > 0;
    }

    public bool contains(int id)
    {
        return ArrayWizard.Contains(_members, id);
    }

    private void addMember(int id)
    {
        if (!contains(id))
        {
            _members = ArrayWizard.Add(_members, id);
        }
    }

    private void addMembers(int[] newMembers)
    {
        foreach (int m in newMembers)
        {
            addMember(m);
        }
    }
    public void pickUpAt(ref Vector3 pointerPosition)
    {
        // The stack is raised before the members are picked up, then depths are set above every
        // piece.
        _piece.puzzleStack.pullGroupUp(_piece.getGroupID());
        PuzzlePiece[] members = getMemberPieces();
        foreach(PuzzlePiece m in members)
        {
            m.pickUpPieceAt(ref pointerPosition, true);
            
        }
        _piece.puzzle.zUpdate();
        // getSize() + 1 puts the leading piece and every member above all other pieces.
        _piece.Depth = _puzzle.getSize() + 1;
        foreach (PuzzlePiece m in members)
        {
            m.Depth = _puzzle.getSize() + 1;
        }
    }

    public void dragTo(ref Vector3 pointerPosition)
    {
        PuzzlePiece[] members = getMemberPieces();
        foreach (PuzzlePiece m in members)
        {
            m.draggable.dragTo(ref pointerPosition);
        }
    }

    public int[] getMembers()
    {
        return _members;
    }

    public PuzzlePiece[] getMemberPieces()
    {
        return _puzzle.getPieces(_members);
    }

    public void catchNeighbors(Vector2 offset)
    {
        PuzzlePiece[] members = getMemberPieces();
        // Ids of non-member neighbors of any member, gathered as candidates for joining.
        int[] potentialVictim = new int[0];

        // get the pieces' neighbors
        foreach (PuzzlePiece m in members)
        {
            if (m.NeighborsLeft > 0)
            {
                int[] ids = m.Neighbors;
                foreach (int id in ids)
                {
                    if (!contains(id))
                    {
                        potentialVictim = ArrayWizard.Add(potentialVictim, id);
                    }
                }

            }
        }

        // check and merge
        PuzzlePiece[] neighbors = _puzzle.getPieces(potentialVictim);
        foreach (PuzzlePiece n in neighbors)
        {
            // A neighbor joins only when it is on the field and sits exactly where its solved
            // position implies relative to this group.
            if (n.onField && IsCoordinatesEquals(n, ref offset))
            {
                int[] victims = n.getGroup().getMembers();
                // Its group size before merging; the flash plays only if this group gained
                // members.
                int initial = victims.Length;
                addMembers(victims);
                // The pieces now point at this group, so their former group object is no longer
                // referenced by them.
                groupAssign(victims, this);

                if (initial < _members.Length)
                {
                    PlayBounceAnimation(_members);

                }
            }
        }
        // Neighbor ids that became members are removed, so NeighborsLeft counts only outside
        // pieces.
        OptimizeGroupNeighbors();
    }

    private bool IsCoordinatesEquals(PuzzlePiece victim, ref Vector2 offset) {
        // Pieces with different rotations never join.
        if (victim.pieceRotation.CurrentRotation != _piece.pieceRotation.CurrentRotation)
        {
            return false;
        }
        if (_piece.pieceRotation.CurrentRotationInDegrees == 0)
        {
            // Unrotated: the neighbor must sit at its solved grid coordinate plus the offset;
            // solved (2,3) with offset (1,0) means it must be at (3,3).
            return victim.getCoordinates() == PuzzleGrid.indexToCoordinates(victim.getID()) + offset;
        }
        else
        {
            // Rotated: the actual vector from this piece to the neighbor must equal their solved
            // vector rotated back by the current angle.
            return victim.getCoordinates() - _piece.getCoordinates() == PuzzleGrid.RotateCoordinates(-_piece.pieceRotation.CurrentRotationInDegrees, PuzzleGrid.indexToCoordinates(victim.getID()) - PuzzleGrid.indexToCoordinates(_piece.getID()));
        }
    }

    private void OptimizeGroupNeighbors()
    {
        PuzzlePiece[] members = getMemberPieces();
        foreach (PuzzlePiece m in members)
        {
            if (m.NeighborsLeft > 0)
            {
                int[] ids = m.Neighbors;
                foreach (int id in ids)
                {
                    if (contains(id))
                    {
                        m.removeNeighbor(id);
                    }
                }
            }
        }
    }

    private bool isTargetLocked (PuzzlePiece[] pieces)
    {
        foreach (PuzzlePiece victim in pieces)
        {
            if (victim.locked)
            {
                return true;
            }
        }
        return false;
    }

    private bool isMouseWasDown(PuzzlePiece[] pieces)
    {
        foreach (PuzzlePiece victim in pieces)
        {
            if (victim.isMouseDown)
            {
                return true;
            }
        }
        return false;
    }

    private void PlayBounceAnimation(int[] victims)
    {
        PuzzlePiece[] pieces = _puzzle.getPieces(victims);
        // Flashes only when no piece is locked and at least one saw a mouse-down.
        bool locked = isTargetLocked(pieces);
        if (!locked)
        {
            bool mouseDown = isMouseWasDown(pieces);
            if (mouseDown)
            {
                foreach (PuzzlePiece victim in pieces)
                {
                    victim.DoFlash();
                }
            }
        }
    }


    private void groupAssign(int[] victims, PiecesGroup group)
    {
        PuzzlePiece[] pieces = _puzzle.getPieces(victims);
        foreach (PuzzlePiece victim in pieces)
        {
            victim.setGroup(group);
        }
    }

    public void RotateGroup(PuzzlePiece piece)
    {
        mainRotatingPiece = piece;
        if (rotatingPiece == null)
        {
            rotatingPiece = new List<PuzzlePiece>();
        }
        mainRotatingPiece.puzzleStack.pullGroupUp(mainRotatingPiece.getGroupID());
        mainRotatingPiece.puzzle.zUpdate();
        mainRotatingPiece.Depth = _puzzle.getSize() + 1;
        // Appends, so the list depends on ReleaseRotatingGroup clearing it between rotations.
        rotatingPiece.AddRange(getMemberPieces());
        foreach (PuzzlePiece p in rotatingPiece)
        {
            p.Depth = _puzzle.getSize() + 1;
            p.draggable.disableDrag();
            p.pieceRotation.IsRotating = true;
            if (p.getID() != mainRotatingPiece.getID())
            {
                // Child pieces keep their world position and then turn with the main piece's
                // transform.
                p.getTransform().SetParent(mainRotatingPiece.getTransform(), true);
            }
        }
    }

    public void ReleaseRotatingGroup()
    {
        if (rotatingPiece != null)
        {
            foreach (PuzzlePiece p in rotatingPiece)
            {
                p.draggable.enableDrag();
                if (p.getID() != mainRotatingPiece.getID())
                {                    
                    // Each child takes the main piece's final rotation before going back under the
                    // field container.
                    p.pieceRotation.RotateByGroup(mainRotatingPiece.pieceRotation.CurrentRotation);
                    p.getTransform().SetParent(Puzzle.Instance.containerField, true);
                    p.pieceRotation.IsRotating = false;
                }
            }
            // The main piece is released where it now stands, after the children are detached.
            mainRotatingPiece.releaseAfterRotation(mainRotatingPiece.getTransform().position);
            rotatingPiece.Clear();
        }
    }
}
