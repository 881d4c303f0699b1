/*
 * Shows a hint picture through a sibling UITexture and UIWidget, hiding it by setting alpha to
 * zero rather than deactivating the object. Start puts a blank texture in place until SetTexture
 * swaps it. ChangeState and UpdateOpacity set alpha, and ChangeSizeHint shrinks the widget by a
 * fixed fraction.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class BackgroundHint : MonoBehaviour
{
    private UITexture _image;
    private UIWidget _widget;
    private bool _visible;
    public float opacity = 1;
    public bool IsInitializedHintSize = false;
    /// <summary>
    /// Fraction removed from each side length by ChangeSizeHint: a 1000-pixel width loses
    /// RoundToInt(13.7) = 14 and becomes 986.
    /// </summary>
    float persentOfWidthWholePicture = 0.0137f;

    void Awake()
    {
        _widget = gameObject.GetComponent<UIWidget>();
    }

    // Use this for initialization
    void Start()
    {
        _image = gameObject.GetComponent<UITexture>();
        _image.mainTexture = TextureWizard.GetBlankTexture();
    }

    void OnDestroy()
    {
        // Destroys whichever texture is current when the object goes, including one handed in
        // through SetTexture.
        DestroyImmediate(_image.mainTexture);
    }

    public void ChangeState(bool newState)
    {
        _visible = newState;
        UpdateOpacity();
    }

    public void UpdateOpacity()
    {
        Color temp = _image.color;
        // A new opacity value only shows after this runs again, and only while the hint is
        // visible.
        temp.a = _visible ? opacity : 0;
        _image.color = temp;
    }

    public void SetTexture(Texture2D tex)
    {
        _image.mainTexture = tex;
    }
    public Texture GetTexture()
	{
        return _image.mainTexture;
    }
    public void ChangeSizeHint() {
        // Each call shrinks the already shrunk size again, so repeated calls compound.
        _widget.height = _widget.height - Mathf.RoundToInt(_widget.height * persentOfWidthWholePicture);
        _widget.width = _widget.width - Mathf.RoundToInt(_widget.width * persentOfWidthWholePicture);
    }

    public int Width
    {
        get { return _widget.width;  }
    }

    public int Height
    {
        get { return _widget.height; }
    }

    public float AspectRatio
    {
        get { return _widget.aspectRatio; }
    }
}
