/*
 * Runs the interceptor panel. It anchors itself to the scene's "UI Root", fills a container with
 * banner or offer rows built from prefabs, and handles the default-purchase and close buttons.
 * After each fill, the SizeCatcher gets the parent widget and a redraw request, and its
 * redraw-finished callback repositions the container's UITable. DefaultItem must be set before
 * DefaultButtonPressed, because that method passes the stored item on.
 */
using System.Collections.Generic;
using Object = UnityEngine.Object;
using DLC;
using UnityEngine;

public class InterceptorBehaviour: MonoBehaviour
{
    private Transform _root;
    private UIWidget _widget;

    private TradingItem _defaultItem;

    [SerializeField]
    private UILabel _defaultLabel;
    [SerializeField]
    private GameObject _defaultButtonObject;
    [SerializeField]
    private Transform _bannerContainer;
    private UITable _bannerContainerTable;
    [SerializeField]
    private SizeCatcher _catcher;

    /// <summary>
    /// This property can only be written. It also rewrites the default button label when one is
    /// assigned. The value must be non-null because its Name is read.
    /// </summary>
    public TradingItem DefaultItem {
        set {
            _defaultItem = value;
            if(_defaultLabel != null) {
                _defaultLabel.text = "Buy \""+value.Name+"\" only";
            }
        }
    }

    void Awake() {
        // Requires a GameObject named exactly "UI Root" to exist when Awake runs.
        _root = GameObject.Find("UI Root").transform;
        _widget = GetComponent<UIWidget>();
        _bannerContainerTable = _bannerContainer.GetComponent<UITable>();
    }

    void Start() {
        _widget.SetAnchor(_root);
        // Opening the panel switches back-button handling to closing this panel.
        BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.CLOSE_INTERCEPTOR_PANEL);
    }

    public void AddBanners(List<DLC.StoreBanner> banners, GameObject bannerPrefab, UIWidget InterceptorParentWidget) {
        
        // Rows are named "0 Intercept", "1 Intercept" and so on, in list order. The counter
        // restarts on every call.
        int i = 0;
        foreach(var banner in banners) {
            // Each prefab instance must carry an InterceptorBannerBehaviour on its root.
            GameObject go = NGUITools.AddChild(_bannerContainer.gameObject, bannerPrefab);
            go.name = i + " Intercept";
            i++;
            InterceptorBannerBehaviour interceptorBanner = go.GetComponent<InterceptorBannerBehaviour>();
            interceptorBanner.SetBannerProperties(banner);
        }

        _catcher.InterceptorParentWidget = InterceptorParentWidget;

        // The callback is registered before Redraw is raised, so it is in place when the redraw is
        // requested.
        _catcher.SetOnRedrawFinished(new EventDelegate(RepositionBannerContainer));
        _catcher.Redraw = true;
    }

    private void RepositionBannerContainer() {
        _bannerContainerTable.Reposition();
    }

    /// <summary>
    /// Follows the same flow as AddBanners, but rows come from the offer prefab and are configured
    /// through OfferBehaviour. Both methods add to the same container, so rows from successive
    /// calls share one table.
    /// </summary>
    public void AddOffers(List<DLC.StoreOffer> offers, GameObject offerPrefab, UIWidget InterceptorParentWidget) {
        int i = 0;
        foreach(var offer in offers) {
            GameObject go = NGUITools.AddChild(_bannerContainer.gameObject, offerPrefab);
            go.name = i + " Intercept";
            i++;
            OfferBehaviour offerBehaviour = go.GetComponent<OfferBehaviour>();
            offerBehaviour.SetOfferProperties(offer);
        }

        _catcher.InterceptorParentWidget = InterceptorParentWidget;

        _catcher.SetOnRedrawFinished(new EventDelegate(RepositionBannerContainer));
        _catcher.Redraw = true;
    }

    /// <summary>
    /// Closes the panel first, then confirms the purchase of the stored default item.
    /// </summary>
    public void DefaultButtonPressed() {
        UIManager.Instance.CloseInterceptorsPanel();
        UIManager.Instance.PurchaseRequestConfirmed(_defaultItem);
    }

    public void RemoveDefaultButton() {
        NGUITools.Destroy(_defaultButtonObject);
    }

    public void CloseButtonClicked() {
        UIManager.Instance.CloseInterceptorsPanel();
    }

    void Update()
    {
    
    }
}
