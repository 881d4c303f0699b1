using UnityEngine;

/// <summary>
/// Once asked to redraw, waits a frame for the added items to take their sizes, fits the
/// interceptor panel's height to them, shows the panel and reports the redraw finished.
/// </summary>
public class SizeCatcher : MonoBehaviour
{
    public UIWidget InterceptorParentWidget;
    public bool Redraw;
    private EventDelegate _onRedrawFinished;
    private bool _waited;

    public void SetOnRedrawFinished(EventDelegate onRedrawFinished)
    {
        _onRedrawFinished = onRedrawFinished;
    }

    private void Update()
    {
        if (!Redraw)
        {
            return;
        }
        if (!_waited)
        {
            _waited = true;
            return;
        }
        Redraw = false;
        _waited = false;

        if (InterceptorParentWidget != null)
        {
            int height = 0;
            foreach (Transform child in transform)
            {
                UIWidget widget = child.GetComponent<UIWidget>();
                if (widget != null)
                    height += widget.height;
            }
            UIWidget own = GetComponent<UIWidget>();
            // The panel keeps its margins around the items.
            int margins = own != null ? InterceptorParentWidget.height - own.height : 0;
            InterceptorParentWidget.height = Mathf.Max(InterceptorParentWidget.height, height + margins);
            InterceptorParentWidget.alpha = 1f;
        }
        if (_onRedrawFinished != null)
        {
            _onRedrawFinished.Execute();
        }
    }
}
