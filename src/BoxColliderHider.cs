using UnityEngine;

/// <summary>
/// Turns a tray piece's collider off while the piece is scrolled outside the tray's mask, so
/// hidden pieces can't be picked; anywhere else the collider stays on.
/// </summary>
public class BoxColliderHider : MonoBehaviour
{
    private BoxCollider _collider;

    void Awake()
    {
        _collider = GetComponent<BoxCollider>();
    }

    void Update()
    {
        Puzzle puzzle = Puzzle.Instance;
        bool visible = true;
        if (transform.parent == puzzle.containerScroller)
        {
            Vector3[] corners = puzzle.scrollMask.worldCorners;
            Vector3 position = transform.position;
            visible = position.x >= corners[0].x && position.x <= corners[2].x && position.y >= corners[0].y && position.y <= corners[2].y;
        }
        if (_collider.enabled != visible)
        {
            _collider.enabled = visible;
        }
    }
}
