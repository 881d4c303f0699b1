using System;
using PuzzleGame.Game.Piece;
using UnityEngine;

/// <summary>
/// The visible part of a piece: a UITexture showing the piece's cell of the picture (through its
/// uv rectangle), a dark copy under it as the shadow, and a short fade-in as the flash.
/// </summary>
public class PuzzlePieceSprite
{
    private const float shadowOffset = 0.06f;

    private UITexture _image;
    private UITexture _shadow;
    private TweenAlpha _flash;
    private Func<int> _size;
    private Func<RotationDirection> _rotation;

    public PuzzlePieceSprite(int id, Transform parent, Puzzle puzzle)
    {
        // Grid row 0 is the bottom row, as is uv 0.
        Rect region = new Rect((float)PuzzleGrid.indexToX(id) / PuzzleGrid.X, (float)PuzzleGrid.indexToY(id) / PuzzleGrid.Y, 1f / PuzzleGrid.X, 1f / PuzzleGrid.Y);

        _shadow = AddTexture(parent, "shadow", puzzle.PictureTexture, region);
        _shadow.color = new Color(0f, 0f, 0f, 0.4f);
        _image = AddTexture(parent, "sprite", puzzle.PictureTexture, region);
        Depth = 2;

        _flash = _image.gameObject.AddComponent<TweenAlpha>();
        _flash.enabled = false;
        _flash.from = 0.3f;
        _flash.to = 1f;
        _flash.duration = 0.3f;
    }

    private static UITexture AddTexture(Transform parent, string name, Texture texture, Rect region)
    {
        GameObject go = NGUITools.AddChild(parent.gameObject);
        go.name = name;
        UITexture result = go.AddComponent<UITexture>();
        result.mainTexture = texture;
        result.uvRect = region;
        return result;
    }

    public void InitDelegates(Func<int> size, Func<RotationDirection> rotation)
    {
        _size = size;
        _rotation = rotation;
    }

    /// <summary>
    /// The sprite's depth; the shadow sits one below it.
    /// </summary>
    public int Depth
    {
        set
        {
            _image.depth = value;
            _shadow.depth = value - 1;
        }
    }

    public bool ShadowEnabled
    {
        set { _shadow.enabled = value; }
    }

    /// <summary>
    /// Sizes the sprite and shadow to the piece and keeps the shadow falling down-right on screen
    /// whatever the piece's rotation.
    /// </summary>
    public void UpdateShadow()
    {
        int size = _size();
        _image.width = size;
        _image.height = size;
        _shadow.width = size;
        _shadow.height = size;
        _shadow.transform.localPosition = Quaternion.Euler(0f, 0f, (int)_rotation()) * new Vector3(size * shadowOffset, -size * shadowOffset, 0f);
    }

    public void DoFlash()
    {
        _flash.tweenFactor = 0;
        _flash.PlayForward();
    }

    public void Clean()
    {
        _image.mainTexture = null;
        _shadow.mainTexture = null;
    }
}
