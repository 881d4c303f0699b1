/*
 * Shows one store offer row: its text, plus a buy or unlock button chosen by the offer's Button
 * string. When confirmed, it closes the interceptor panel. It then either confirms a purchase of
 * the offer's trading item, or stores the offer on UIManager and starts video playback.
 */
using UnityEngine;

public class OfferBehaviour : MonoBehaviour
{
    DLC.StoreOffer _offer;

    [SerializeField]
    private UILabel _text;
    [SerializeField]
    private GameObject _buyButton;
    [SerializeField]
    private GameObject _unlockButton;

    private InterceptorBehaviour _parentContainer;

    public void SetOfferProperties(DLC.StoreOffer offer) {
        this._offer = offer;
        _text.text = offer.Text;

        // Only the exact strings "BUY" and "UNLOCK" activate a button. Any other value leaves both
        // buttons in their prefab state.
        if(_offer.Button == "BUY") {
            _buyButton.SetActive(true);
        }
        if(_offer.Button == "UNLOCK") {
            _unlockButton.SetActive(true);
        }
    }

    public void OfferConfirmed() {
        Debug.Log("Offer Confirmed");
        // Offer types other than these two do nothing beyond the log line.
        if(_offer.Type == DLC.StoreOfferType.PURCHASE) {
            UIManager.Instance.CloseInterceptorsPanel();
            UIManager.Instance.PurchaseRequestConfirmed(_offer.TradingItem);
        }
        else if(_offer.Type == DLC.StoreOfferType.UNLOCK_ACTIVE_PICTURE_VUNGLE) {
            UIManager.Instance.CloseInterceptorsPanel();
            UIManager.Instance.ConfirmedOffer = _offer;
            UIManager.PlayVungleVideo();
        }
    }
}
