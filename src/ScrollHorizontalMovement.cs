/*
 * Picture item in a horizontal scroller. It shrinks its height while ads are shown, restores it
 * when ads go away, and on press moves the scroller to this image.
 */
using UnityEngine;

public class ScrollHorizontalMovement : MonoBehaviour {

	private UIDragScrollView _dragScrollView;
	private UIWidget _widget;

	[SerializeField]
	private ImageBehavior imageBehavior;
    private bool isSizeChangeAfterPurchase;
    private int _height;

    void Start () {
		_dragScrollView = GetComponent<UIDragScrollView> ();
		// The scroll view sits on the grandparent, two levels up.
		_dragScrollView.scrollView = transform.parent.parent.GetComponent<UIScrollView> ();
		_widget = GetComponent<UIWidget> ();
		// Original height kept so it can be restored once ads are off.
		_height = _widget.height;
		ChangeSize ();
	}

	/// <summary>
	/// Only an image other than the current screen triggers centering and a texture update for its
	/// id.
	/// </summary>
	public void OnMoveButton () {
		var scrollHorizontalSnap = transform.parent.parent.GetComponent<ScrollHorizontalSnap> ();
		if (imageBehavior.ImageId != scrollHorizontalSnap.CurrentScreen) {
			scrollHorizontalSnap.GetCurrentCenter ();
			scrollHorizontalSnap.UpdateScrollerTextures (imageBehavior.ImageId);
		}
	}

    public void ChangeSize()
    {
        if (RectTransformChanger.Instance.IsAds)
        {
            // Cuts the height by the ads fraction; e.g., 1000 with a fraction of 0.1 becomes 900.
            _widget.height = (int)(_widget.height-_widget.height* RectTransformChanger.Instance.bottomPositionWithAds);
        }
        else 
        {
            _widget.height = _height;
        }
    }

    /// <summary>
    /// Restores the height on the first frame with ads off, then stops checking.
    /// </summary>
    void Update()
    {
        if (!isSizeChangeAfterPurchase)
        {
            if (!RectTransformChanger.Instance.IsAds)
            {
                ChangeSize();
                isSizeChangeAfterPurchase = true;
            }
        }
    }

}
