/*
 * Shows one picture thumbnail and reads its image file from disk when needed. SetImageInfo stores
 * the ids and path. It starts the LoadImageTexture coroutine only if the file exists,
 * IsTextureDynamic is set and ImageId lies within two of the index from getImageIndex. Otherwise
 * it marks the texture loaded and, for dynamic images, shows the black loading placeholder.
 * LoadTexture starts a load later unless one is cached or running, and DeleteTexture restores the
 * placeholder and destroys the cached texture.
 */
using System.Collections;
using System.IO;
using DLC;
using UnityEngine;

/// <summary>
///     Класс отвечает за имиджи, которые находится в доступном диапозоне от текущего изображения или он текущее
///     изображение.
/// </summary>
public class ImageBehavior : MonoBehaviour
{
    public int PackageId;
    public int ImageId;

    private bool isTextureLoading;
    /// <summary>
    /// Once Destroy has taken effect, Unity makes this field compare equal to null, so LoadTexture
    /// can read the file again.
    /// </summary>
    private Texture CashedTexture;

    [SerializeField] private Color _imageColor;
    [SerializeField] private UILabel LoadingText;
    protected bool _textureLoaded;
    public bool IsTextureDynamic;

    [SerializeField] private UITexture _image;

    [SerializeField] private Texture blackTexture;
    [SerializeField] private UILabel descriptionText;
    [SerializeField] private UIWidget descriptionBlock;
    [SerializeField] private GameObject freeRibbon;
    private string _description = string.Empty;
    private string texturePath = string.Empty;

    #region States

    public bool TextureLoaded
    {
        get { return _textureLoaded; }
    }

    public string Description
    {
        get { return _description; }
        set
        {
            _description = value;
            if (descriptionText != null)
                descriptionText.text = _description;

            if (descriptionBlock != null)
                descriptionBlock.cachedGameObject.SetActive(!string.IsNullOrEmpty(_description));
        }
    }
    #endregion

    private void Start()
    {

    }

    public void SetImageInfo(string PackageCode, int id, int packageId, string texturePath, bool showRibbon)
    {
        PackageId = packageId;
        ImageId = id;
        this.texturePath = texturePath;

        if (File.Exists(texturePath) && NeedLoadingTexture(PackageCode) && IsTextureDynamic)
            StartCoroutine(LoadImageTexture(texturePath));
        else
        {
            // Set even though nothing was read, so TextureLoaded is also true for out-of-range or
            // non-dynamic pictures.
            _textureLoaded = true;
            EnableLoadingTexture();
        }

        // Destroyed rather than hidden; afterwards freeRibbon compares equal to null, so later
        // calls skip this step.
        if (freeRibbon != null && !showRibbon)
            Destroy(freeRibbon);
    }

    public void DeleteTexture()
    {
        if (CashedTexture != null)
        {
            EnableLoadingTexture();
            Destroy(CashedTexture);
        }
    }

    private void EnableLoadingTexture()
    {
        if (IsTextureDynamic)
        {
            _image.mainTexture = blackTexture;
            _image.color = new Color(0, 0, 0, 0.5f);
            LoadingText.enabled = true;
        }
    }

    /// <summary>
    /// Only waits, polling at each fixed update, until isTextureLoading turns false.
    /// </summary>
    private IEnumerator DeleteCashedTexture()
    {
        while (isTextureLoading)
            yield return new WaitForFixedUpdate();
    }

    public void LoadTexture()
    {
        if (CashedTexture == null && !isTextureLoading && IsTextureDynamic)
            StartCoroutine(LoadImageTexture(texturePath));
    }

    private IEnumerator LoadImageTexture(string path)
    {
        isTextureLoading = true;

        var www = new WWW("file://" + path);
        yield return www;

        // The same texture is both cached and shown, and _imageColor replaces the half-transparent
        // black tint set by EnableLoadingTexture.
        CashedTexture = _image.mainTexture = www.textureNonReadable;
        _image.color = _imageColor;
        www.Dispose();

        isTextureLoading = false;
        LoadingText.enabled = false;
        _textureLoaded = true;
    }

    private bool NeedLoadingTexture(string PackageCode)
    {
        var index = getImageIndex(PackageCode);
        // Example: a reference index of 5 loads ImageIds 3 to 7. When the package is not the last
        // used one, the index is 1, so only ids up to 3 load.
        if (ImageId >= index - 2 && ImageId <= index + 2)
            return true;

        return false;
    }

    private int getImageIndex(string PackageCode)
    {
        var lastUsed = Content.LastUsed;
        if (lastUsed != null && PackageCode == lastUsed.PictureSetAlias)
        {
            var lastUsedPicture = Content.GetPictureSet(Content.LastUsed.PictureSetAlias);
            return lastUsedPicture.GetPictureIndexInAvailables(lastUsed.IndexInPictureSet) + 1;
        }

        return 1;
    }
}
