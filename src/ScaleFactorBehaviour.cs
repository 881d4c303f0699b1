/*
 * Sets up scaling for the NGUI root. Awake switches it to an 800 by 660 manual size when the
 * screen helper asks. The scale factor, screen width divided by the reference widget's width, is
 * computed on first request. The first instance to Start becomes the static instance.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class ScaleFactorBehaviour : MonoBehaviour
{
   
    private float scaleFactor;
    private UIRoot scaler;
    public UIWidget widjet;
    public static ScaleFactorBehaviour instance;

    void Awake()
    {
        scaler = GetComponent<UIRoot>();
        ChangeScreenSize();
    }


    // Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    float SetScaleFactor()
    {
        scaleFactor = (float)Screen.width / widjet.width;

        return scaleFactor;
    }



    public float GetScaleFactor()
    {
        // Zero marks not yet computed, so a widget wider than zero is needed for a usable result.
        return scaleFactor == 0 ? SetScaleFactor() : scaleFactor;
    }

    private void ChangeScreenSize()
    {
        if (ScreenSizeHelper.NeedChangeScreenSize())
        {
            scaler.manualWidth = 800;
            scaler.manualHeight = 660;
            scaler.UpdateScale(true);
        }
    }
}
