/*
 * Starts an eased snap of a piece toward a grid cell. The tween is left to
 * PuzzlePiece.easingStart, given a duration that grows with distance. Every frame it also flags
 * the piece whenever the left mouse button goes down.
 */
using UnityEngine;

public class EasedSnap : MonoBehaviour
{
    public PuzzlePiece piece;

    private Vector2 target;
    private Vector2 targetCoordinates;

    public float easingTime = 0.2f;
    public float easingLength = 1f;

    private Transform transformation;

    // Use this for initialization
    void Start()
    {
        transformation = transform;
    }

    public void snapTo(Vector2 _target)
    {
        target = _target;
        targetCoordinates = PuzzleGrid.coordinatesToPosition(target);
        // Duration scales with distance: 2 units away, with easingTime 0.2 and easingLength 1,
        // gives 0.4 s.
        float duration = easingTime * (new Vector2(transformation.position.x, transformation.position.y) - targetCoordinates).magnitude / easingLength;
        piece.easingStart(transformation.position, targetCoordinates, duration, target);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Set on any left click, wherever it lands, not only on this piece.
            piece.isMouseDown = true;
        }
    }
}
