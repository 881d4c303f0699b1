/*
 * Displays one picture-set tile: its name, cover, ribbon, favourite mark, status and cost.
 * SetPackageInfo fills the tile from a PictureSet and sets _alias. Most update methods take an
 * alias, set or path and ignore any that do not match this tile, so a caller can send one update
 * to every tile. Cover and ribbon are requested from LocalTextureLoader, and LocalTextureLoaded
 * places and sizes the ribbon once its texture arrives. Clicks go to UIManager and to the
 * AddFavoriteButtonBehavior found under it.
 */
using System;
using DLC;
using UnityEngine;

/// <summary>
///     Класс отвечает за отображения пакетов, его приблежённую цену, а также передачу клика из нгуЮ во все объекты.
/// </summary>
public class PackageBehavior : MonoBehaviour, IHaveTexture
{
    /// <summary>
    /// Key of this tile, set by SetPackageInfo and compared by the update and click methods before
    /// they act.
    /// </summary>
    private string _alias;

    public GameObject pageObject;
    public PageBehaviour page;

    #region PackageElements

#pragma warning disable 0649

    [SerializeField] private UI2DSprite border;
    [SerializeField] private UILabel text;
    [SerializeField] private UITexture packageCoverImage;
    [SerializeField] private PackageStatusBehaviour _status;
    private bool _isPackageFavorite;
    [SerializeField] private UI2DSprite _loveImage;

    [SerializeField] private UITexture _ribbonImage;
    private UIWidget _ribbonWidget;


#pragma warning restore 0649

    #region States

    public bool isPackageAvailable
    {
        get
        {
            var status = _status.packageStatus;
            switch (status)
            {
                case PictureSetStatus.AVAILABLE:
                    return true;
            }

            return false;
        }
    }

    #endregion
    #endregion

    #region Package SetInfo

    private string _name = string.Empty;
    private string _texturePath;

    public bool isPackageMyimages = false;

    private StoreCoverRibbon _ribbon;

    public bool PackageFavorite
    {
        get { return _isPackageFavorite; }
    }

    #endregion

    private void Awake()
    {
        // UITexture is itself a UIWidget, so the ribbon image is cached under the widget type used
        // for anchoring.
        _ribbonWidget = _ribbonImage;
    }

    /// <summary>
    ///     Устанавливаем информацию о пакете, которая пришла из менеджера. Также проверяем на то, является ли пакет любимым или
    ///     нет
    /// </summary>
    /// <param name="set"></param>
    public void SetPackageInfo(PictureSet set)
    {
        gameObject.name = "Package " + set.Alias;
        _alias = set.Alias;
        PackageName = set.Name;
        _texturePath = set.CoverPath;

        // The ribbon and cover are requested first, then the cost, favourite mark and status, all
        // keyed on the _alias just set.
        UpdateRibbon(set.CoverRibbon);
        UpdateCoverSprite();
        UpdateSelfCost();
        ChangePackageFavoriteState(_alias, set.PackageFavorite);
        SetPackageStatus(set.Alias, set.Status);
    }

    /// <summary>
    /// Refreshes only the name and cost; the cover, ribbon and status are left as they are.
    /// </summary>
    public void PictureSetInfoUpdated(PictureSet set)
    {
        if (set.Alias == _alias)
        {
            PackageName = set.Name;
            UpdateSelfCost();
        }
    }

    #region TextureLoading

    public void CoverTextureReady(string coverPath)
    {
        if (coverPath == _texturePath)
            UpdateCoverSprite();
    }

    public void UpdateRibbon(StoreCoverRibbon ribbon)
    {
        // A null ribbon or an empty URL leaves the previous _ribbon and ribbon image untouched.
        if (ribbon != null && !string.IsNullOrEmpty(ribbon.ImageURL))
        {
            _ribbon = ribbon;
            LocalTextureLoader.RequestTexture(this, ribbon.ImageURL, _ribbonImage, true, ribbon.RibbonColor);
        }
    }

    public void UpdateCoverSprite()
    {
        UpdateCoverSprite(_texturePath);
    }

    public void UpdateCoverSprite(string texturePath)
    {
        // My-images tiles skip the loader; their cover comes from SetCoverImageTexture instead.
        if (!isPackageMyimages && !string.IsNullOrEmpty(texturePath))
            LocalTextureLoader.RequestTexture(this, texturePath, packageCoverImage);
    }

    public void LocalTextureLoaded(System.Collections.Generic.List<UnityEngine.Component> victims)
    {
        // Any exception is only logged, and victims after the failing one are not processed.
        try
        {
            foreach (var victim in victims)
            {
                // The as operator binds tighter than ==, so non-UITexture victims become null.
                // While a ribbon image is assigned, those victims are skipped, and so is the cover
                // texture.
                if (victim as UITexture == _ribbonImage)
                {
                    if (_ribbonWidget == null)
                        _ribbonWidget = _ribbonImage;

                    // Anchors are relative 0 plus the ribbon's Position. For example, Position
                    // (10, 20) puts the left edge 10 px right of the target's left and the bottom
                    // 20 px above its bottom. A 200 by 100 texture is then drawn at 100 by 50.
                    _ribbonWidget.leftAnchor.Set(0, _ribbon.Position.x);
                    _ribbonWidget.bottomAnchor.Set(0, _ribbon.Position.y);

                    _ribbonWidget.ResetAndUpdateAnchors();
                    _ribbonWidget.SetDimensions(_ribbonImage.mainTexture.width / 2, _ribbonImage.mainTexture.height / 2);
                    _ribbonWidget.Update();
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    #endregion

    #region Update

    /// <summary>
    ///     Обновление картинки для пакетов, созданных самим пользователем
    /// </summary>
    /// <param name="myImagesSprite"></param>
    /// <param name="borderSprite"></param>
    public void SetCoverImageTexture(Texture2D myImagesSprite, Sprite borderSprite)
    {
        packageCoverImage.mainTexture = myImagesSprite;
        border.sprite2D = borderSprite;
    }

    /// <summary>
    ///     Обновление статуса пакета
    /// </summary>
    /// <param name="newEvent"></param>
    public void ArchiveProcessed(ContentLoaderEvent newEvent)
    {
        SetPackageStatus(newEvent.Alias, newEvent.Status);
    }

    public void SetPackageStatus(string code, PictureSetStatus status)
    {
        var set = Content.GetPictureSet(code);

        // Acts only for this tile's alias and a set that Content can find; the status shown is
        // read from that set.
        if (_alias == code && set != null)
            _status.SetStatus(set);
    }

    public void StartArchiveDownload(string code)
    {
        var set = Content.GetPictureSet(code);

        if (_alias == code && set != null)
            _status.SetStatus(set);
    }

    /// <summary>
    /// Compares with _alias.Equals, so unlike the == checks elsewhere it throws if SetPackageInfo
    /// has not yet set _alias.
    /// </summary>
    public void ChangePackageFavoriteState(string code, bool isPackageFavorite)
    {
        if (_alias.Equals(code))
        {
            _isPackageFavorite = isPackageFavorite;
            _loveImage.gameObject.SetActive(isPackageFavorite);
        }
    }

    #endregion

    /// <summary>
    ///     Обработка нажатия на пакет
    /// </summary>
    /// <param name="code"></param>
    public void PackageClicked(string code)
    {
        if (_alias == code)
        {
            PackageClickedWithOutOpen();
            LoadingScreen.Instance.DisableLoadingScreen();
        }
    }

    private void PackageClicked(bool isUserOpenPackage)
    {
        UIManager.Instance.PackageWasClicked(_alias, isUserOpenPackage);
    }

    public void PackageClickedWithOpen()
    {
        PackageClicked(isUserOpenPackage: true);
        // GetComponentInChildren searches the UIManager object and its active children on every
        // click, and the first match is given the alias.
        UIManager.Instance.GetComponentInChildren<AddFavoriteButtonBehavior>().PackageClicked(_alias);
    }

    public void PackageClickedWithOutOpen()
    {
        PackageClicked(false);
        UIManager.Instance.GetComponentInChildren<AddFavoriteButtonBehavior>().PackageClicked(_alias);
    }

    public void AssignPage(GameObject po)
    {
        pageObject = po;
        page = pageObject.GetComponent<PageBehaviour>();
    }

    /// <summary>
    ///     Меняем спрайт на границе пакета в зависимости от того, доступен пакет или нет
    /// </summary>
    /// <param name="spr"></param>
    public void ChangeBorderSprite(Sprite spr)
    {
        border.sprite2D = spr;
    }

    /// <summary>
    ///     You should start cost loading in another place
    /// </summary>
    public void UpdateSelfCost()
    {
        // Costs are shown only for purchasable sets. The product id then leads back to a set,
        // which UpdateCostBySet checks again.
        var set = Content.GetPictureSet(_alias);
        if (set != null && set.CouldBePurchased)
            UpdateCost(set.ProductID);
    }

    public string PackageName
    {
        get { return _name; }
        set
        {
            _name = value;

            text.text = _name;
        }
    }

    public void UpdatePackageStatus(PictureSet set)
    {
        if (_alias == set.Alias)
        {
            _status.SetStatus(set);
        }
    }

    /// <summary>
    /// Any product id may be sent to every tile; only the tile whose alias matches the found set
    /// updates.
    /// </summary>
    public void UpdateCost(string productID)
    {
        var set = Content.GetPictureSetByProductID(productID);

        UpdateCostBySet(set);
    }

    private void UpdateCostBySet(PictureSet set)
    {
        // A failing SetCost is logged and not rethrown.
        if (set != null && set.Alias == _alias && set.CouldBePurchased)
            try
            {
                _status.SetCost(set.Cost);
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
            }
    }

    public string getTexturePath()
    {
        return _texturePath;
    }

    private delegate void TextureLoaded();
}
