/*
 * Forwards a store banner to the wrapped BannerBehaviour and writes the trading item's name into
 * the buy-button label.
 */
using UnityEngine;

public class InterceptorBannerBehaviour : MonoBehaviour
{
    [SerializeField]
    private BannerBehaviour _banner;
    [SerializeField]
    private UILabel _buttonLabel;

    private InterceptorBehaviour _parentContainer;

    void Start()
    {
    
    }

    void Update()
    {
    
    }

    public void SetBannerProperties(DLC.StoreBanner banner) {
        this._banner.SetBannerProperties(banner);
        // The banner must carry a non-null TradingItem, because its Name is read here.
        _buttonLabel.text = "Buy \"" + banner.TradingItem.Name + "\"";
    }
}
