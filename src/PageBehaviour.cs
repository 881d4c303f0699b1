/*
 * Base for menu pages: stores the code that getPageByCode matches, and owns an optional preview
 * page helper that is destroyed with the page.
 */
using UnityEngine;

public class PageBehaviour : MonoBehaviour
{	
    public string code;
    public PreviewPageHelper previewPageHelper;

    public void SetPageInfo (string _code) {
		code = _code;
	}

    void OnDestroy()
    {
        if (previewPageHelper != null)
        {
            previewPageHelper.DestroyPreviewPage();
        }
    }

    /// <summary>
    /// Creates the helper only once; later calls keep the first one and its flag.
    /// </summary>
    public void createPreviewPage(bool isMyImagesActive) {
        if (previewPageHelper == null) {
            previewPageHelper = new PreviewPageHelper(isMyImagesActive);
        }
    }

}
