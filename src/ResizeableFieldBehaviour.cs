/*
 * Fits the field widget to the puzzle grid's bounds, centred in its parent, then fades it in by
 * replaying its alpha tween.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class ResizeableFieldBehaviour : MonoBehaviour
{
    private UIWidget _widjet;
    private TweenAlpha _tweenAlpha;
void Awake()
{
    _widjet = gameObject.GetComponent<UIWidget>();
    _tweenAlpha = GetComponent<TweenAlpha>();
}

    public void ResizeField(Vector3[] corners)
    {
        // corners[0] and corners[2] are read as the parent's bottom-left and top-right.
        float wholeWidth = corners[2].x - corners[0].x;
        float wholeHeight = corners[2].y - corners[0].y;
        Vector2[] minMaxCorners = PuzzleGrid.getMinMaxRect();
        // Anchors are relative and centred on 0.5, offset by half the grid-to-parent size ratio. A
        // grid 400 wide in a 1000-wide parent gives left 0.3 and right 0.7.
        Vector2 leftBottom = new Vector2(0.5f - (minMaxCorners[1].x - minMaxCorners[0].x) / (2*wholeWidth), 0.5f - (minMaxCorners[1].y - minMaxCorners[0].y) / (2*wholeHeight));
        Vector2 rightTop = new Vector2(0.5f + (minMaxCorners[1].x - minMaxCorners[0].x) / (2*wholeWidth), 0.5f + (minMaxCorners[1].y - minMaxCorners[0].y) / (2*wholeHeight));

        _widjet.ResetAnchors();

        _widjet.leftAnchor.target = transform.parent;
        _widjet.leftAnchor.Set(leftBottom.x, 0);

        _widjet.rightAnchor.target = transform.parent;
        _widjet.rightAnchor.Set(rightTop.x, 0);

        _widjet.bottomAnchor.target = transform.parent;
        _widjet.bottomAnchor.Set(leftBottom.y, 0);

        _widjet.topAnchor.target = transform.parent;
        _widjet.topAnchor.Set(rightTop.y, 0);

        _widjet.ResetAnchors();
        _widjet.UpdateAnchors();

        // Rewound to the start so the fade replays on every resize.
        _tweenAlpha.tweenFactor = 0.0f;
        _tweenAlpha.Play();
    }
}
