/*
 * Builds and toggles a preview page for the active picture set next to that set's showcase page.
 * The constructor sets the preview button's visibility. CreatePreviewPage builds the page once and
 * turns each preview image into a button; UpdatePreviewPage and AddImage add buttons to images
 * added later. ShowOrHidePreviewWindow plays paired animations and flips needShowPreviewPage,
 * which also decides the preview button's sprites. Clicking an image hides the preview and scrolls
 * the horizontal snap view to that image.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class PreviewPageHelper :IDisposable
{
    private GameObject previewPage;
    private GameObject ShowcasePage;

    private bool disposed = false;
    private Transform PreviewPageParent;
    private bool isMyImagesPackageActive;

    public PreviewPageHelper(bool isMyImagesPackageActive)
    {
        this.isMyImagesPackageActive = isMyImagesPackageActive;
        // The page starts hidden, so the first toggle shows it.
        needShowPreviewPage = true;
        DisablePreviewButton();
    }

    /// <summary>
    /// True means the next ShowOrHidePreviewWindow call shows the preview. PreviewButtonBehavior
    /// reads this flag to pick its sprites.
    /// </summary>
    public bool needShowPreviewPage =true;
    public void CreatePreviewPage()
    {
        if(previewPage == null)
        {
            DLC.PictureSet set = DLC.Content.GetActivePictureSet();
            previewPage = PackageSelectorBuilder.instance.CreatePreview(set, true);
            previewPage.name = "Preview_" + set.Alias;
            // The showcase page is found by "Page_" plus the set alias. If no such object exists,
            // ShowcasePage stays null and ShowOrHidePreviewWindow does nothing.
            ShowcasePage = GameObject.Find("Page_" + set.Alias);
            // The images sit under this fixed child path of the created preview. The loop below
            // turns each direct child into a button.
            PreviewPageParent = previewPage.transform.Find("Preview Scroller/Preview Scroller Content");

            foreach(Transform PreviewImage in PreviewPageParent)
            {
                AddButtonComponent(PreviewImage.gameObject);
            }
        }
    }

    private void DisablePreviewButton()
    {
        bool needEnabled = true;
        // With at most one available picture the preview button is hidden; for example, an
        // AvailableSize of 1 gives false.
        if(DLC.Content.GetActivePictureSet().AvailableSize <= 1)
        {
            needEnabled = false;
        }

        UIManager.Instance.PreviewButton.Active(needEnabled);
    }

    public void UpdatePreviewPage()
    {
        if(PreviewPageParent != null)
        {
            foreach(Transform PreviewImage in PreviewPageParent)
            {
                // Skips children that already have a UIButton, so repeated calls do not attach
                // duplicates.
                if(PreviewImage.gameObject.GetComponent<UIButton>() == null)
                {
                    AddButtonComponent(PreviewImage.gameObject);
                }
            }
            // Asks the grid to lay out again so that new children are placed.
            PreviewPageParent.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    private void AddButtonComponent(GameObject PreviewImage)
    {
        // Each image must carry a PreviewImageBehaviour. Its image object becomes the tween
        // target, and its imageId becomes the scroll target on click.
        PreviewImageBehaviour previewImageBehaviour = PreviewImage.GetComponent<PreviewImageBehaviour>();
        UIButton previewImageButton = PreviewImage.AddComponent<UIButton>();
        previewImageButton.tweenTarget = previewImageBehaviour.image.cachedGameObject;
        // The lambda captures this image's previewImageBehaviour, so each button jumps to its own
        // imageId.
        previewImageButton.onClick.Add(new EventDelegate(() =>
            {
                #region Click Function
                ShowOrHidePreviewWindow();
                UIManager.Instance
                         .GetComponentInChildren<ScrollHorizontalSnap>()
                         .JumpToScreen(previewImageBehaviour.imageId);
                // A click toggles the page from shown to hidden, so the button goes back to its
                // show sprites.
                UIManager.Instance.PreviewButton.changeButtonSprites(false);
                #endregion          
            }
        ));
    }

    public void ShowOrHidePreviewWindow()
    {
        if(previewPage != null && ShowcasePage != null)
        {
            
            // All three animations read the flag before it flips. When it is true, the options
            // panel hides, the preview shows and the showcase hides; when it is false, each is
            // reversed.
            UIManager.Instance.GetComponent<Animation>().Play(needShowPreviewPage ? "HideImageOptionsPanel" : "ShowImageOptionsPanel");
            previewPage.GetComponent<Animation>().Play(needShowPreviewPage ? "ShowPage" : "HidePage");
            ShowcasePage.GetComponent<Animation>().Play(needShowPreviewPage ? "HidePage" : "ShowPage");

            if(isMyImagesPackageActive)
            {
                UIManager.Instance.PlayMyImagesAnimation(needShowPreviewPage ? "HideGalleryButtons" : "ShowGalleryButtons");
            }

            // The flag flips only when both pages exist; otherwise the state stays as it was.
            needShowPreviewPage = !needShowPreviewPage;
        }
    }

    public GameObject GetPreviewPageParent()
    {
        if(PreviewPageParent != null)
        {
            return PreviewPageParent.gameObject;
        }

        return null;
    }

    public void AddImage(GameObject img)
    {
        AddButtonComponent(img);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }    

    public void changePreviewPageAlpha()
    {
        if (previewPage != null)
        {
            AnimatedAlpha animAlpha = previewPage.GetComponent<AnimatedAlpha>();
            // Only a fully opaque page is made transparent, and that also flips the flag as if the
            // page had been hidden.
            if (animAlpha.alpha == 1f)
            {
                animAlpha.alpha = 0f;
                needShowPreviewPage = !needShowPreviewPage;
            }                
            
        }
    }

    public void DestroyPreviewPage()
    {
        if (previewPage != null && ShowcasePage != null)
        {
            previewPage.GetComponent<PreviewPageBehaviour>().destroyPreviewPage();           
            
        }
    }

    /// <summary>
    /// Only records disposal; any later call returns early.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }
        disposed = true;
    } 
}
