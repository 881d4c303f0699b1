using UnityEngine;

/// <summary>
/// Drives the "_Bright" float of the sprite's material through each render callback instead of
/// writing it to the shared atlas material.
/// </summary>
[AddComponentMenu("NGUI/Tween/TweenFlashingPuzzles")]
public class TweenFlashingPuzzles : UITweener
{
    [Range(-1f, 2f)]
    public float from = 0.0f;
    [Range(-1f, 2f)]
    public float to = 1.0f;

    private bool mCached = false;
    Material _material;
    UISprite _sprite;
    float _currentValue;

    string _nameField = "_Bright";

    [System.Obsolete("Use 'value' instead")]
    public float BrightDelta { get { return this.value; } set { this.value = value; } }


    /// <summary>
    /// Subscribes OnRender once; the value is only stored when the atlas has a material.
    /// </summary>
    void Cache()
    {
        _sprite = GetComponent<UISprite>();
        _material = _sprite.atlas.spriteMaterial;
        _sprite.mOnRender += OnRender;
        mCached = true;
    }

    void OnRender(Material material)
    {
        material.SetFloat(_nameField, _currentValue);
    }

    /// <summary>
    /// Tween's current bright amount.
    /// </summary>

    public float value
    {
        get
        {
            if (!mCached) Cache();
            if (_material != null) return _currentValue;
            return 0f;
        }
        set
        {
            if (!mCached) Cache();
            if (_material != null)
            {
                _currentValue = value;
            }
        }
    }

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // The tween factor runs the value from 'from' to 'to'.
        value = Mathf.Lerp(from, to, factor);
    }

    /// <summary>
    /// Set the 'from' value to the current one.
    /// </summary>

    public override void SetStartToCurrentValue() { from = value; }

    /// <summary>
    /// Set the 'to' value to the current one.
    /// </summary>

    public override void SetEndToCurrentValue() { to = value; }

}
