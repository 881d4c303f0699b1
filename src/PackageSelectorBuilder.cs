/*
 * Builds the picture package menu from the content catalogue: section rows, the My Images package,
 * Started and Completed packages rebuilt from saved games, and disabled placeholders. It also
 * creates the showcase and preview pages for a picture set. Awake loads prefabs and may start a
 * content fetch. Start then builds the menu at once, or shows the loading screen and waits up to
 * five seconds for ContentUpdateFetched. Building runs in UnlockMenuRoutine in a fixed order.
 * Later loader events reach CreateSet, which fills placeholders before adding new packages, and
 * own photos arrive one at a time through addImageToMyImagesPackage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PackageSelectorBuilder : MonoBehaviour
{
    public UIRoot root;
    public UITable allPackagesHolder;
    public UITable specialPackagesTable;
    public UITable regularPackagesTable;
    public UIScrollView scroll;
    public Transform lastScrollPoint;
    public GameObject MyImagesPanel;
    [SerializeField]
    private GameObject packagePrefab;
	[SerializeField]
	private Transform packagesContainerRegular;
	[SerializeField]
	private Transform packagesContainerSpecial;
    [SerializeField]
    private Transform sectionsContainer;
    private GameObject setSectionPrefab;
    private GameObject bannerSectionPrefab;
    private GameObject bannerPrefab;
    [SerializeField]
    private GameObject previewPrefab;
    [SerializeField]
    private GameObject previewImagePrefab;
    [SerializeField]
    private GameObject pagePrefab;
    [SerializeField]
    private GameObject puzzleImagePrefab;
    [SerializeField]
    private UIWidget pagesContainer;
	[SerializeField]
	public Transform packageList;
	[SerializeField]
	private Sprite completedPackageBorderSprite;
	[SerializeField]
	private Sprite startedPackageBorderSprite;
    [SerializeField]
    private Texture2D MyImagesCover;
    [SerializeField]
    private Sprite PackageBorder;
    /// <summary>
    /// Id passed to AddSetToRow for the My Images package; only a package given this id is flagged
    /// as the My Images one.
    /// </summary>
    private int MyImagesPackageId = 100;
    private Texture2D gridLockedPicture;
    /// <summary>
    /// Running id counter for regular packages, incremented after each use by CreatePackages and
    /// CreateSet.
    /// </summary>
    private int _setsCreated = 0;
    public UIManager uiManager;
	public static PackageSelectorBuilder instance;
    private PackageBehavior MyImagesPackage;
    /// <summary>
    /// Placeholder packages; stays null unless createFakePackages ran, and CreateSet checks that to
    /// decide whether to reuse them.
    /// </summary>
    private GameObject[] fakePackages;
    /// <summary>
    /// Index of the next placeholder AddSetToRow will hand out.
    /// </summary>
    private int currentFakePackagePosition;
    /// <summary>
    /// Row that receives placeholders: the regular container at first, then the items list of the
    /// last section built by CreateSections.
    /// </summary>
    private Transform lastSectionContainer;
    /// <summary>
    /// Set in Awake when a fetch starts and cleared by ContentUpdateFetched; WaitForContentFetch
    /// polls it.
    /// </summary>
    private bool _updateFetchIsInProgress;
    /// <summary>
    /// Shared by both wait loops: five seconds for the fetch, reset to half a second by
    /// UnlockMenuRoutine.
    /// </summary>
    private float _waitingTimer = 5f;

    private void Awake()
    {
        instance = this;
		uiManager = GetComponent<UIManager> ();
        // Starting a fetch here, before Start runs, is what makes Start show the loading screen
        // instead of building at once.
        if (DLC.ContentLoader.IsExpired)
        {
            DLC.ContentLoader.Fetch();
            _updateFetchIsInProgress = true;
        }
        gridLockedPicture = Resources.Load("Textures/UI/locked_image_small") as Texture2D;
        setSectionPrefab = Resources.Load("Prefabs/SectionPrefab") as GameObject;
        bannerSectionPrefab = Resources.Load("Prefabs/BannerSectionPrefab") as GameObject;
        bannerPrefab = Resources.Load("Prefabs/BannerPrefab") as GameObject;
        // Applied in Awake so the root scale is already set when the menu is built.
        changeScreenSize();
	}
    
	private void Start()
	{
		lastSectionContainer = packagesContainerRegular.transform;
		currentFakePackagePosition = 0;
        // Without a fetch in progress the menu is built immediately; otherwise building waits for
        // the fetch or the timeout.
        if (!_updateFetchIsInProgress)
        {
            UnlockMenu();
        }
        else
        {
            LoadingScreen.Instance.ShowLoadingScreenImmediately();
            StartCoroutine(WaitForContentFetch());
        }
    }

    /// <summary>
    /// Counts the timer down by frame time each frame until ContentUpdateFetched clears the flag or
    /// five seconds pass. If the flag is still set, the menu is built with the content already at
    /// hand; if it was cleared, ContentUpdateFetched has already started the build.
    /// </summary>
    private IEnumerator WaitForContentFetch()
    {
        while (_waitingTimer > 0f && _updateFetchIsInProgress == true)
        {
            _waitingTimer -= Time.deltaTime;
            yield return null;
        }
        
        if (_updateFetchIsInProgress)
        {
            UnlockMenu();
        }
    }

    /// <summary>
    /// Clearing the flag first lets WaitForContentFetch end without building a second time.
    /// </summary>
    public void ContentUpdateFetched()
    {
        _updateFetchIsInProgress = false;
        UnlockMenu();
    }

    private void UnlockMenu()
    {
        StartCoroutine(UnlockMenuRoutine());
    }

    /// <summary>
    /// Waits at most 0.5 s for pending texture loads to drain, then builds. Sections come first
    /// because they set lastSectionContainer, where createFakePackages puts its placeholders.
    /// Special packages are destroyed before My Images, Started and Completed are added again, so
    /// repeated runs do not duplicate them. Finally the last used set is reopened by broadcasting
    /// PackageClicked with its alias.
    /// </summary>
    private IEnumerator UnlockMenuRoutine()
    {
        _waitingTimer = 0.5f;
        while (_waitingTimer > 0f && LocalTextureLoader.ActiveRequests > 0)
        {
            _waitingTimer -= Time.deltaTime;
            yield return null;
        }
        CreateSections();
        DestroySpecialPackages();
        MyImagesGallery.CreateMyImagesPackage();
        AddMyImagesPackageToRow();
        CreateSpecialPackages();
        createFakePackages();
        uiManager.UpdatePackageStorage();
        if (DLC.Content.LastUsed != null) {
            packageList.BroadcastMessage("PackageClicked",DLC.Content.LastUsed.PictureSetAlias);
        }
        LoadingScreen.Instance.DisableLoadingScreen();
        AndroidBannerUpdater.StartShowingBanners();

    }
    
    private void changeScreenSize() {
        if (ScreenSizeHelper.NeedChangeScreenSize()) {
            // On screens that need it, the root's manual height becomes 600 and the scale is
            // recomputed at once.
            root.manualHeight = 600;
            root.UpdateScale(true);
        }
    }

    /// <summary>
    /// Enables every box collider under the package holder; only active children are found.
    /// </summary>
    public void UpdateBoxColliders()
    {
        BoxCollider[] colliders = allPackagesHolder.GetComponentsInChildren<BoxCollider>();
        
        foreach (BoxCollider coll in colliders)
        {
            coll.enabled = true;
        }
    }

    public void IsImageFromGalleryChosen(string Sucsess)
    {
        // Only the exact, case-sensitive string "true" forwards the choice; any other value is
        // ignored.
        if (Sucsess.Equals("true"))
        {
            MyImagesGallery.Instance.IsImageFromGalleryChosen();
        }
    }
    private void AddMyImagesPackageToRow(){
        // Id 100 flags this package as My Images; its cover and border are then replaced with the
        // serialized ones.
        MyImagesPackage=AddSetToRow(MyImagesPackageId, DLC.Content.MyImages, packagesContainerSpecial);
        MyImagesPackage.SetCoverImageTexture(MyImagesCover, PackageBorder);
        
    }

    /// <summary>
    /// Only when the catalogue has at most one picture set, adds 23 packages with disabled buttons
    /// labelled "Loading..." to the last section row. CreateSet later fills them in order.
    /// </summary>
    private void createFakePackages()
    {
        //create several fake packages
        if (DLC.Content.Instance.PictureSets.Count <= 1)
        {
            fakePackages = new GameObject[23];
            currentFakePackagePosition = 0;
            for (int i = 0; i < fakePackages.Length; i ++)
            {
                fakePackages[i] = NGUITools.AddChild(lastSectionContainer.gameObject, packagePrefab);
                fakePackages[i].GetComponent<UIButton>().enabled = false;
                fakePackages[i].GetComponentInChildren<UILabel>().text = "Loading...";
            }
        }
    }

	/// <summary>
	/// Rebuilds the Started and Completed sets from the saved games list; with no saved games both
	/// sets are left as they were. Saves whose picture cannot be resolved by package alias and
	/// image index are skipped. Each picture gets its status and rotation state for the saved
	/// difficulty, and a row is added only for a set that ended up with pictures, using ids 1 and
	/// 2.
	/// </summary>
	public void CreateSpecialPackages()
	{
		var savedGames = SaveGameManager.LoadSavedGamesList ().ToArray ();
		if (savedGames.Length != 0) {
			DLC.Content.Started = new DLC.PictureSet ("Started", DLC.PictureSetType.STARTED);
			DLC.Content.Completed = new DLC.PictureSet ("Completed", DLC.PictureSetType.COMPLETED);

			foreach (var currentGame in savedGames) {
                DLC.Picture currentPicture =DLC.Content.GetPictureByAliasAndIndex(currentGame.packageCode, currentGame.image);
                if (currentPicture != null) {
                    if (currentGame.packageCode.Equals(DLC.Content.MyImages.Alias)) {
                        // Own photos saved in a game are forced free.
                        currentPicture.IsStrictlyFree = true;
                    }
                    if (currentGame.completed)
                    {
                        currentPicture.SetStatus(currentGame.difficulty, DLC.PictureStatusState.COMPLETED);
                        DLC.Content.Completed.AddPicture(currentPicture);
                    }
                    else
                    {
                        currentPicture.SetStatus(currentGame.difficulty, DLC.PictureStatusState.STARTED);
						DLC.Content.Started.AddPicture(currentPicture);
                    }
                    // A picture without a rotation table gets an empty one, so SetRotationState
                    // has one to write to.
                    if (currentPicture.PieceRotation is null) {
                        currentPicture.PieceRotation = new SerializableDictionary<int, bool>();
                    }
                    currentPicture.SetRotationState(currentGame.difficulty, currentGame.rotation);

                }
            }

			if (DLC.Content.Started.Pictures.Length > 0) {
				DLC.Content.Started.UpdateStatus ();
				var package = AddSetToRow (1, DLC.Content.Started, packagesContainerSpecial); 
				package.ChangeBorderSprite (this.startedPackageBorderSprite);
			}
			if (DLC.Content.Completed.Pictures.Length > 0) {
				DLC.Content.Completed.UpdateStatus ();
				var package = AddSetToRow (2, DLC.Content.Completed, packagesContainerSpecial); 
				package.ChangeBorderSprite (this.completedPackageBorderSprite);
			}
		}
	}

    private GameObject getSectionPrefabBySectionType(DLC.StoreSectionContentType type)
    {
        // Any content type other than SET gets the banner section prefab.
        return (type == DLC.StoreSectionContentType.SET) ? setSectionPrefab : bannerSectionPrefab;
    }

    private void DestroySpecialPackages () {
        PackageBehavior[] packages = packagesContainerSpecial.GetComponentsInChildren<PackageBehavior> ();
        foreach (PackageBehavior package in packages) {
            Destroy (package.gameObject);
        }
    }
    
    /// <summary>
    /// Sorts the catalogue's sections by their own ordering and destroys earlier section objects,
    /// only children carrying SectionBehaviour. Then it builds one section per entry with its
    /// packages and banners. After the loop lastSectionContainer points at the last section's items
    /// list, and a delayed table update and scroll reset follow.
    /// </summary>
    public void CreateSections()
    {
        DLC.Content.Instance.RemovePreCompiledContentFromInstance();
        List<DLC.StoreSection> sortedSections = DLC.Content.Instance.StoreSections.Values.ToList();
        sortedSections.Sort();
        
        foreach (Transform child in sectionsContainer.transform)
        {
            if (child.gameObject.GetComponent<SectionBehaviour>() != null)
            {
                Destroy(child.gameObject);
            }
        }

        foreach (var section in sortedSections)
        {
            var sectionPrefab = getSectionPrefabBySectionType(section.ContentType);
            var newSection = NGUITools.AddChild(sectionsContainer.gameObject, sectionPrefab);
            newSection.name = section.SectionUIObjectName;
            SectionBehaviour sectionBehaviour = newSection.GetComponent<SectionBehaviour>();
            sectionBehaviour.SetSectionProperties(section.Name, section.AlwaysShowInFilter, section.ContentType);
            CreatePackages(sectionBehaviour, section);

            //banners
            var bannerLayout = new BannerLayout(bannerPrefab);
            bannerLayout.CreateBanners(sectionBehaviour, section);
            lastSectionContainer = sectionBehaviour.itemsList;
        }

        UpdateSectionsTable();
        StartCoroutine(ResetScrollPosition());
    }

	/// <summary>
	/// Repositions every grid, inactive ones too, then the tables with banner labels disabled, and
	/// finally resets the scroll view.
	/// </summary>
	public void UpdatePackagesHolder()
	{  
        UIGrid[] grids = allPackagesHolder.GetComponentsInChildren<UIGrid>(true);
        foreach (UIGrid grid in grids)
        {
            grid.Reposition();
        }
        DisableBannerText(true);
        // Keeps the scroll end marker after all other children before the tables are laid out.
        lastScrollPoint.SetAsLastSibling();
        specialPackagesTable.Reposition();
        allPackagesHolder.Reposition();
        regularPackagesTable.Reposition();
        DisableBannerText(false);
        scroll.ResetPosition();
	}

    public void UpdateSectionsTable()
    {
        StartCoroutine(UpdateTableCoroutine());
    }

    /// <summary>
    /// Toggles only labels on objects named exactly "Banner Text". Any exception is caught and
    /// ignored, so the repositioning around these calls still runs.
    /// </summary>
    private void DisableBannerText(bool needDisable)
    {   
        //if find banners and set it.enable = false, after update - set it.enable = true
        try
        {
            UILabel[] allText = this.gameObject.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in allText)
            {
                if (label.gameObject.name.Equals("Banner Text"))
                {
                    label.enabled = !needDisable;
                }
            }
        }
        catch
        {
        }
    }


    /// <summary>
    /// Waits 0.1 s before the same table layout as UpdatePackagesHolder, then 0.05 s more before
    /// clamping the scroll view to its bounds.
    /// </summary>
    private IEnumerator UpdateTableCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        DisableBannerText(true);
        lastScrollPoint.SetAsLastSibling();
        specialPackagesTable.Reposition();
        allPackagesHolder.Reposition();
        regularPackagesTable.Reposition();
        DisableBannerText(false);
        yield return new WaitForSeconds(0.05f);
        scroll.RestrictWithinBounds(false);
    }
    
    /// <summary>
    /// Reset is deferred 0.2 s after the sections are created.
    /// </summary>
    private IEnumerator ResetScrollPosition()
    {
        yield return new WaitForSeconds(0.2f);
        scroll.ResetPosition();
    }
    
    public void CreatePackages(SectionBehaviour uiSection, DLC.StoreSection section)
    {
        // Banner sections hold no packages, so nothing is built for them.
        if (section.ContentType != DLC.StoreSectionContentType.SET) {
            return;
        }

        // Clears the section's items before adding packages, so a rebuild does not leave old ones
        // behind.
        foreach (Transform item in uiSection.itemsList)
        {
            Destroy(item.gameObject);
        }

        List<DLC.PictureSet> pkgList = section.PictureSets;
        foreach(DLC.PictureSet pkg in pkgList){
            // Null entries and sets that should not be displayed are skipped without using an id.
            if (pkg != null && pkg.ShouldBeDisplayed)
            {
                AddSetToRow(_setsCreated++, pkg, uiSection.itemsList);
            }
        }

        uiSection.UpdateAligment();
    }

    /// <summary>
    /// Adds the set named by a loader event to the regular row. An alias that resolves to nothing,
    /// or a hidden set, adds nothing.
    /// </summary>
    public void CreateSet (DLC.ContentLoaderEvent loaderEvent) {
        DLC.PictureSet set = DLC.Content.GetPictureSet (loaderEvent.Alias);
        // An alias missing from the catalogue adds nothing.
        if (set == null || !set.ShouldBeDisplayed) {
            return;
        }

        // While placeholders exist, the package fills the next one instead of adding a new object.
        if (!(fakePackages is null)) {
            AddSetToRow(_setsCreated++, set, packagesContainerRegular, true);
        }
        else if (set != null) {
            AddSetToRow(_setsCreated++, set, packagesContainerRegular);
        }
    }
    
    /// <summary>
    /// When asked for a placeholder and one is left, reuses it and re-enables its button; the
    /// placeholder stays in its own row, not the given one. Otherwise instantiates the prefab under
    /// row. With 23 placeholders, the 24th request falls back to a new object. The set's status is
    /// refreshed before it is shown.
    /// </summary>
    private PackageBehavior AddSetToRow(int id, DLC.PictureSet set, Transform row, bool isPackageFake = false)
    {
        GameObject package = null;
        if (isPackageFake && fakePackages.Length > currentFakePackagePosition)
        {
            package = fakePackages[currentFakePackagePosition];
            package.GetComponent<UIButton>().enabled = true;
            currentFakePackagePosition++;
        }
        else
        {
            package = NGUITools.AddChild(row.gameObject, packagePrefab);
        }
        var packageDef = package.GetComponent<PackageBehavior>();
        if (id == MyImagesPackageId)
        {
            packageDef.isPackageMyimages = true;
        }
        set.UpdateStatus();
        packageDef.SetPackageInfo(set);

        return packageDef;
	}

	/// <summary>
	/// Returns the first active page under the container whose code equals the given one; a null or
	/// empty code, or no match, gives null.
	/// </summary>
	public PageBehaviour getPageByCode (string code) {
		if (!string.IsNullOrEmpty (code)) {
			PageBehaviour[] pages = pagesContainer.gameObject.GetComponentsInChildren<PageBehaviour> ();
			foreach (PageBehaviour page in pages) {
				if (page.code == code) {
					return page;
				}
			}
		}
		return null;
	}

    public GameObject CreatePage<T>(string alias)
    {
        return CreatePage<T>(DLC.Content.GetPictureSet(alias));
    }

    /// <summary>
    /// Builds a showcase page when T is ShowcasePageBehaviour and a preview page when T is
    /// PreviewPageBehaviour; any other T yields null.
    /// </summary>
    public GameObject CreatePage<T>(DLC.PictureSet pictureSet)
    {
        if (typeof(T) == typeof(ShowcasePageBehaviour)) {
            return CreateShowcase(pictureSet, pictureSet.Alias == DLC.Content.MyImages.Alias);
        }
        else if (typeof(T) == typeof(PreviewPageBehaviour)) {
            return CreatePreview(pictureSet, false);
        }
        return null;
    }

    /// <summary>
    /// Names the page "Page_" plus the alias, so GameObject.Find can reach its scroller and
    /// addMyImageToScene can find the page later. The listener is set only when pictures are
    /// available, and each picture is added with a 1-based index.
    /// </summary>
    private GameObject CreateShowcase(DLC.PictureSet pictureSet, bool isPackageMyImages) {
        GameObject newPage = NGUITools.AddChild(pagesContainer.cachedGameObject, pagePrefab);
        newPage.name = "Page_" + pictureSet.Alias;
        ShowcasePageBehaviour newPageBehaviour = newPage.GetComponent<ShowcasePageBehaviour>();
        GameObject newPageScroller = GameObject.Find(newPage.name + "/Page Scroller/Page Scroller Content");
        newPageBehaviour.SetPageInfo(pictureSet.Alias);
        newPageBehaviour.isMyImagesPackageActive = isPackageMyImages;
        int size = pictureSet.AvailableSize;
        if (pictureSet != null && size > 0)
        {
            newPageBehaviour.SetListener(size, uiManager.gameObject);
            for (int i = 0; i < size; i++)
            {
                DLC.Picture picture = pictureSet.GetAvailablePicture(i);
                addImgToScene(pictureSet.Alias , picture, newPageScroller, i + 1);
            }
        }
       
        return newPage;

    }

    /// <summary>
    /// Adds one preview image per available picture, each forwarding drags to the page's scroll
    /// view. Marker 0 marks strictly free pictures of a purchasable paid set unless paid status is
    /// suppressed.
    /// </summary>
    public GameObject CreatePreview(DLC.PictureSet pictureSet, bool isPreviewGrid) {
        GameObject newPage = NGUITools.AddChild(pagesContainer.cachedGameObject, previewPrefab);
        newPage.name = "Page_" + pictureSet.Alias;
        PreviewPageBehaviour newPageBehaviour = newPage.GetComponent<PreviewPageBehaviour>();
        GameObject newPageScroller = GameObject.Find(newPage.name + "/Preview Scroller/Preview Scroller Content");
        UIScrollView newScrollView = GameObject.Find(newPage.name + "/Preview Scroller").GetComponent<UIScrollView>();

        // Page code is set only for a non-grid preview.
        if(!isPreviewGrid)
            newPageBehaviour.SetPageInfo(pictureSet.Alias);

        newPageBehaviour.Description = pictureSet.Description;
        for (int i = 0; i < pictureSet.AvailableSize; i++) {
            var imageObj = PreviewImageGameobject(newPageScroller, pictureSet.GetAvailablePicture(i), i+1, pictureSet.HideLocked);
            UIDragScrollView draggableScrollView = imageObj.AddComponent<UIDragScrollView>();
            draggableScrollView.scrollView = newScrollView;
            if (pictureSet.IsPaid && pictureSet.CouldBePurchased &&  pictureSet.GetAvailablePicture(i).IsStrictlyFree && !pictureSet.SuppressStatusPaid) {
                imageObj.SendMessage("ShowMarker", 0, SendMessageOptions.DontRequireReceiver);
            }
			// In a non-grid preview of a purchasable paid set with no free picture, every image
			// gets a click that asks for the purchase.
			if (!isPreviewGrid && pictureSet.IsPaid && pictureSet.CouldBePurchased && !pictureSet.HasFreePictures) {
				RequeredPurchaseOnImage (imageObj);
			}
        }

        return newPage;
    }

    /// <summary>
    /// Adds a button whose press tweens the image and whose click calls PurchaseRequired.
    /// </summary>
    private void RequeredPurchaseOnImage(GameObject img) {
        UIButton button = img.AddComponent<UIButton>();
        button.tweenTarget = img.GetComponent<PreviewImageBehaviour>().image.cachedGameObject;
		button.onClick.Add(new EventDelegate(delegate ()
		{
            UIManager.Instance.PurchaseRequired();
        }));
    }

    /// <summary>
    /// Shows the real cover unless hideLocked is set and the picture is not free. Paid sets that
    /// cannot be purchased still show real covers. Example: hideLocked true, picture not free, set
    /// paid and purchasable: the locked texture is used.
    /// </summary>
    private GameObject PreviewImageGameobject(GameObject parent, DLC.Picture picture, int position, bool hideLocked = false) {
        var preview = NGUITools.AddChild(parent, previewImagePrefab);
        var preiviewImageScript = preview.GetComponent<PreviewImageBehaviour>();
        if (!hideLocked || picture.IsFree || (hideLocked && picture.PictureSet.IsPaid && !picture.PictureSet.CouldBePurchased))
        {
            preiviewImageScript.SetImageInfo(position, picture.CoverPath);
        }
        else
        {
            preiviewImageScript.SetImageInfo(position, gridLockedPicture);
        }
        
        // Resizes the collider to the widget after the image info is set.
        preview.GetComponent<UIWidget>().ResizeCollider();
        return preview;
    }

    /// <summary>
    /// Adds an own photo as a new strictly free picture in the My Images set. It goes to the
    /// showcase page and, when a preview page exists, to the preview page too, at position equal to
    /// the new set size. The buttons panel animation plays only for the first photo, since size is
    /// checked before the add.
    /// </summary>
    public void addImageToMyImagesPackage(int index, string CoverPath)
    {
        if (DLC.Content.MyImages.Size == 0) 
        {
            GetComponent<Animation>().Play("ShowButtonsPanel");
        }
        DLC.Picture newPicture = new DLC.Picture(DLC.Content.MyImages.Alias, index);
        newPicture.IsStrictlyFree = true;
    
        DLC.Content.MyImages.AddPicture(newPicture);
        DLC.Content.MyImages.UpdatePicturesAvailability();
        addMyImageToScene(DLC.Content.MyImages.Alias, newPicture);
        uiManager.previewPageHelper.UpdatePreviewPage();
        if (uiManager.previewPageHelper.GetPreviewPageParent() != null)
        {
            uiManager.previewPageHelper.AddImage(PreviewImageGameobject(uiManager.previewPageHelper.GetPreviewPageParent(), newPicture, DLC.Content.MyImages.Size));
        }
        // An active page faded fully out is made visible again.
        AnimatedAlpha scriptAlpha = uiManager.ActivePage.GetComponent<AnimatedAlpha>();
        if (scriptAlpha != null)
            if(scriptAlpha.alpha == 0f)
        {
            scriptAlpha.alpha = 1f;
            }
  }


    /// <summary>
    /// Relies on the My Images showcase page already existing under its "Page_" name; the photo is
    /// placed at index Size, the last position.
    /// </summary>
    private void addMyImageToScene(string PackageCode,DLC.Picture picture) {
        GameObject newPage = GameObject.Find("Page_" + DLC.Content.MyImages.Alias);
        ShowcasePageBehaviour newPageBehaviour = newPage.GetComponent<ShowcasePageBehaviour>();
        GameObject newPageScroller = GameObject.Find(newPage.name + "/Page Scroller/Page Scroller Content");

        // The listener is set up with the first own photo, since a page built empty has none; the
        // picture was added before this call.
        if(DLC.Content.MyImages.Size == 1) {
            newPageBehaviour.SetListener(DLC.Content.MyImages.Size, uiManager.gameObject);
        }

        addImgToScene(PackageCode, picture, newPageScroller, DLC.Content.MyImages.Size);
        newPageBehaviour.RepositionPackageGrid();
        newPageBehaviour.scrollSnap.UpdateTextureManager();
        newPageBehaviour.scrollSnap.UpdateSnapinfo(DLC.Content.MyImages.Size);
    }

    /// <summary>
    /// A null picture adds nothing. The photo is marked restricted when its set is paid,
    /// purchasable and not suppressed, and the picture is strictly free. The dynamic-texture test
    /// repeats PreviewImageGameobject's rule for showing a real image.
    /// </summary>
    private void addImgToScene(string PackageCode, DLC.Picture picture, GameObject pageScroller, int index) {
        if (picture != null)
        {
            GameObject puzzleImage = NGUITools.AddChild(pageScroller, puzzleImagePrefab);
            ImageBehavior puzzleImageBehavior = puzzleImage.GetComponent<ImageBehavior>();
            DLC.PictureSet set = DLC.Content.GetPictureSet(picture.PictureSetAlias);
            bool isPhotoRestricted = set.CouldBePurchased && picture.IsStrictlyFree && set.IsPaid && !set.SuppressStatusPaid;
            puzzleImageBehavior.IsTextureDynamic = !set.HideLocked || picture.IsFree || (set.HideLocked && set.IsPaid && !set.CouldBePurchased);
            puzzleImageBehavior.SetImageInfo(PackageCode, index, 0, picture.SpritePath, isPhotoRestricted);
            puzzleImageBehavior.Description = picture.Description;
        }
    }

    /// <summary>
    /// Stops the wait and layout coroutines so none run after this object is gone.
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
    }

}
