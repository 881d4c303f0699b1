/*
 * Preview page that shows the set's description and lays out its image grid once after it appears.
 */
using UnityEngine;
using System.Collections;

public class PreviewPageBehaviour : PageBehaviour {
    [SerializeField]
    private UILabel _descriptionText;

    [SerializeField]
    private GameObject _descriptionBlock;

    public UITable table;
    public UIGrid grid;
   
    public string Description {
        set
        {
            // The block is hidden for null or empty text; nothing happens if either reference is
            // unassigned.
            if (_descriptionBlock != null && _descriptionText != null)
            {
                _descriptionText.text = value;
                _descriptionBlock.SetActive(!string.IsNullOrEmpty(value));
            }
        }
    }

    /// <summary>
    /// Anchors the page to its parent, waits 0.2 s, then sizes the grid to the page width minus 200
    /// using the first grid child's size. It needs at least one child in the grid.
    /// </summary>
    private IEnumerator Start()
    {
        UIWidget widjet = GetComponent<UIWidget>();
        widjet.SetAnchor(widjet.cachedTransform.parent.gameObject, 0, 0, 0, 0);
        yield return new WaitForSeconds(0.2f);
        UIManager.PrepareGrid(grid, GetComponent<UIWidget>().width - 200, grid.transform.GetChild(0).GetComponent<UIWidget>().localSize, true);
        table.Reposition();
        GetComponentInChildren<UIScrollView>().ResetPosition();
    }

    public void destroyPreviewPage() {
        DestroyImmediate(gameObject, true);
	}
}
