/*
 * Toggles the preview page of the active picture set from a button and swaps the button's sprites
 * between a show pair and a close pair. Index 0 of each sprite array is the normal sprite and
 * index 1 the pressed sprite, so each array needs at least two entries.
 */
using UnityEngine;

public class PreviewButtonBehavior :MonoBehaviour
{
    [SerializeField] private Sprite[] ShowPreviewSprites;
    [SerializeField] private Sprite[] ClosePreviewSprites;
    private UIButton button;

    private void Start()
    {
        button = GetComponent<UIButton>();
    }

    public void OnpreviewButton()
    {
        // Does nothing unless UIManager has a preview helper and the active set is non-empty.
        if (UIManager.Instance.previewPageHelper != null && 
            DLC.Content.GetActivePictureSet().Size > 0)
        {
            // The sprites are chosen from the helper's flag before ShowOrHidePreviewWindow flips
            // it. When the page is about to be shown, the close sprites go on.
            changeButtonSprites(UIManager.Instance.previewPageHelper.needShowPreviewPage);
            UIManager.Instance.previewPageHelper.CreatePreviewPage();
            UIManager.Instance.previewPageHelper.ShowOrHidePreviewWindow();
        }
    }

    public void Active(bool needEnabled)
    {
        gameObject.SetActive(needEnabled);
    }

    public void changeButtonSprites(bool needShowCloseSprite)
    {
        button.normalSprite2D = needShowCloseSprite ? ClosePreviewSprites[0] : ShowPreviewSprites[0];
        button.pressedSprite2D = needShowCloseSprite ? ClosePreviewSprites[1] : ShowPreviewSprites[1];
    }
}
