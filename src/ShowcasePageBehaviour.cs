/*
 * Lays out the package grid and plays the showcase animation through UIManager once every
 * ImageBehavior in the grid reports a loaded texture. The layout and the show each run as a
 * coroutine, and a flag for each keeps a repeated call from starting a second copy while one is
 * running.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class ShowcasePageBehaviour : PageBehaviour
{
    public ScrollHorizontalSnap scrollSnap;
    public UILabel txt;
    public bool isMyImagesPackageActive;
    public UIGrid grid;
    bool isRepositionActive;
    private bool isCorutineActive;


    void Start()
    {
        RepositionPackageGrid();
    }

    public void RepositionPackageGrid()
    {
        if (!isRepositionActive)
        {
            StartCoroutine(RepositionPackageCorutine());
        }
    }

    private IEnumerator RepositionPackageCorutine()
    {
        isRepositionActive = true;
        var widjet = GetComponent<UIWidget>();
        // Anchors this widget to its parent with zero offsets on every side.
        widjet.SetAnchor(widjet.cachedTransform.parent.gameObject, 0, 0, 0, 0);

        yield return new WaitForSeconds(0.2f);
        if (grid.transform.childCount > 0)
        {
            // Cell width is the first child's widget width plus 50, so a width of 300 gives 350.
            grid.cellWidth = grid.transform.GetChild(0).GetComponent<UIWidget>().width + 50;
            grid.Reposition();
        }
        isRepositionActive = false;
    }

    public void SetListener(int imagesCount, GameObject positionListener)
    {
        // Only stores the values and does not jump or report.
        scrollSnap.Screens = imagesCount;
        scrollSnap.PositionListener = positionListener;
    }

    public void ShowPage()
    {
        if (!isCorutineActive)
        {
            StartCoroutine(ShowPageCorutine());
        }
    }

    private IEnumerator ShowPageCorutine()
    {
        isCorutineActive = true;

        var imageBehaviorsList = grid.GetComponentsInChildren<ImageBehavior>().ToList();
        if (imageBehaviorsList != null && imageBehaviorsList.Count > 0)
        {
            var isAllTexturesLoaded = false;
            // isAllTexturesLoaded ends a pass true only if no item is unloaded, since the loop
            // breaks at the first unloaded one; the check repeats each fixed update.
            while (!isAllTexturesLoaded)
            {
                foreach (var imageBehavior in imageBehaviorsList)
                {
                    isAllTexturesLoaded = imageBehavior.TextureLoaded;
                    if (!imageBehavior.TextureLoaded) break;
                }

                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForSeconds(0.2f);
            UIManager.Instance.PlayShowCaceAnimation(true);
            isCorutineActive = false;

        }
        // If there is only picture "New product"
        else
        {
            // With no ImageBehavior in the grid, the animation plays at once without waiting.
            UIManager.Instance.PlayShowCaceAnimation(true);
            isCorutineActive = false;
        }
    }
}
