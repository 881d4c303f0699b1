/*
 * Drags a window with the mouse and, on release, pulls it back so its Interect area touches the
 * Parent area again.
 */
using UnityEngine;

public class DragPreview : MonoBehaviour
{
    public RectTransform WindowDrag;

	public Vector3 Offset;

    public RectTransform Parent;
    
    public RectTransform Interect;

    bool _isVisible = true;

    private void Awake()
	{
	}

	private void OnMouseDown()
	{					
		// Storing the offset keeps the grabbed point under the pointer instead of snapping the
		// window's pivot to it.
		Offset = WindowDrag.position - getPointerPosition();
	}

	private void OnMouseDrag()
    {
        _dragTo(getPointerPosition());
	}
	private void OnMouseUp()
	{
        ReturnOnScreen();
	}

    /// <summary>
    /// GetWorldCorners fills bottom-left, top-left, top-right and bottom-right, in that order. Each
    /// test checks whether Interect lies wholly beyond one side of Parent and shifts WindowDrag by
    /// the gap so the facing edges meet. For example, Interect's right edge at x -5 and Parent's
    /// left edge at 0 move the window 5 to the right.
    /// </summary>
    public void ReturnOnScreen()
    {
        float newPosX = WindowDrag.position.x;
        float newPosY = WindowDrag.position.y;

        Vector3[] tabInteractCorners = new Vector3[4];
        Vector3[] parentCorners = new Vector3[4];

        Interect.GetWorldCorners(tabInteractCorners);
        Parent.GetWorldCorners(parentCorners);



        if (tabInteractCorners[2].x < parentCorners[0].x)
        {
            _isVisible = false;
            newPosX += parentCorners[0].x - tabInteractCorners[2].x;
        }

        if (tabInteractCorners[3].y > parentCorners[1].y)
        {
            newPosY -= tabInteractCorners[3].y - parentCorners[1].y;
            _isVisible = false;
        }

        if (tabInteractCorners[1].x > parentCorners[2].x)
        {
            newPosX -= tabInteractCorners[1].x - parentCorners[2].x;
            _isVisible = false;
        }

        if (tabInteractCorners[1].y < parentCorners[3].y)
        {
            newPosY += parentCorners[3].y - tabInteractCorners[1].y;
            _isVisible = false;
        }


        // _isVisible serves only as an out-of-bounds flag here and is reset to true after the
        // move.
        if (!_isVisible)
        {
            WindowDrag.position = new Vector3(newPosX, newPosY, WindowDrag.position.z);
            _isVisible = true;
        }
    }

    private Vector3 getPointerPosition() {
		// Depth 1 places the pointer point one unit in front of the main camera.
		return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
	}

	private void _dragTo(Vector3 pointMouse) 
	{
        WindowDrag.position = pointMouse + Offset;
	}
}
