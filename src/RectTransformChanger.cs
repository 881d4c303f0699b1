/*
 * Moves the bottom anchor of this object's UIWidget according to the ad state, the loaded level
 * and a screen-size check. The last instance to run Awake becomes Instance. The static
 * ChangePosition re-applies the layout on that instance, so callers can refresh it after the ad
 * state changes.
 */
using UnityEngine;
using System.Collections;

public class RectTransformChanger :MonoBehaviour
{
    private UIWidget _widget;
    private RectTransform _rectTransform;

    public bool IsAds;
    [HideInInspector]
    public float bottomPositionWithAds;

    private static RectTransformChanger _instance = null;

    public static RectTransformChanger Instance
    {
        get
        {
            return _instance;                
        }
    }

    void Awake()
    {
        _instance = this;
        _widget = gameObject.GetComponent<UIWidget>();
        _rectTransform = gameObject.GetComponent<RectTransform>();
        changePosition();
    }

    IEnumerator Start()
    {   

        yield return new WaitForSeconds(0.21f);
    }

    public static void ChangePosition()
    {
        if (_instance != null)
        {
            _instance.changePosition();
        }
    }

    public void changePosition()
    {
        // When ads are disabled, the widget keeps its current anchor.
        if(AdsButtonBehavior.isAdsEnabled)
        {
            ChangeBottomPositionWithADS();
            IsAds = !AdsDestroyer.isNoAdsPurchased();
            // If the no-ads purchase exists, the offset is 0 on level 1 and 0.14 on every other
            // level; otherwise it is bottomPositionWithAds.
            changeOffsetMin(AdsDestroyer.isNoAdsPurchased()
                                ? Application.loadedLevel == 1? 0f : 0.14f
                                : bottomPositionWithAds);
        } 
    }

    /// <summary>
    /// Only levels 1 and 2 set a value. On other levels bottomPositionWithAds keeps its previous
    /// value, which is 0 until first set.
    /// </summary>
    private void ChangeBottomPositionWithADS()
    {
        if (ScreenSizeHelper.NeedChangeScreenSize())
        {
            if (Application.loadedLevel == 1)
            {
                bottomPositionWithAds = 0.1171875f;
            }
            else if (Application.loadedLevel == 2)
            {
                bottomPositionWithAds = 0.2604167f;
            }
        }
        else
        {
            if (Application.loadedLevel == 1)
            {
                bottomPositionWithAds = 0.1432292f;
            }
            else if (Application.loadedLevel == 2)
            {
                bottomPositionWithAds = 0.2734375f;
            }         
        }
    }
    private void changeOffsetMin(float position)
    {
        if (_widget != null)
        {
            // The value is set as the anchor's relative part with an absolute offset of 0, so it
            // acts as a fraction of the anchor target's extent.
            _widget.bottomAnchor.Set(position, 0);   
            _widget.ResetAndUpdateAnchors();
        }
    }
}
