using DialogBox;
using UnityEngine;

/// <summary>
/// The puzzle's quit dialog with an ad banner beside it; used instead of the plain one only when
/// a banner is to be shown.
/// </summary>
public class CustomDialogBox : MonoBehaviour
{
    [SerializeField]
    private bool showBanner;

    public bool NeedShowBanner
    {
        get { return showBanner && !AdsDestroyer.isNoAdsPurchased(); }
    }

    public void ShowDialogBox()
    {
        gameObject.SetActive(true);
        GeneratorBehaviour.CreateQuitDialog();
    }
}
