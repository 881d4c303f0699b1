/*
 * Displays one store banner as an NGUI texture with a text overlay and a click action.
 * SetBannerProperties sizes the widget, hides the image and label, disables the button, then
 * passes the image URL to LocalTextureLoader. When the texture arrives, LocalTextureLoaded shows
 * the image, fills and places the label, and enables the button only if a click has something to
 * do. BannerClicked then either requests a purchase or opens a URL. Awake must run before
 * SetBannerProperties because it caches the components used there.
 */
using System.Collections.Generic;
using UnityEngine;

public class BannerBehaviour : MonoBehaviour, IHaveTexture
{
    private UITexture _image;
    private UIWidget _layoutElement;
    private DLC.StoreBanner _banner;
    private UILabel _text;
    private UIWidget _textTransform;
    private UIButton _button;

    /// <summary>
    /// This property can only be written. Assigning a non-empty URL starts a texture request with
    /// this object as the callback receiver. A null or empty URL is ignored, so the image stays
    /// clear and no load starts here.
    /// </summary>
    private string _imageUrl {
        set {
            if(string.IsNullOrEmpty(value) == false) {
                LocalTextureLoader.RequestTexture(this, value, _image);
            }
            
        }
    }

    void Awake() {
        _layoutElement = GetComponent<UIWidget>();
        _image = GetComponent<UITexture>();
        _button = GetComponent<UIButton>();
        _text = GetComponentInChildren<UILabel>();
        _textTransform = _text.gameObject.GetComponent<UIWidget>();
    }

    public void SetBannerProperties(DLC.StoreBanner banner) {
        this._banner = banner;

        // A clear colour hides any earlier texture until the new one has loaded.
        _image.color = Color.clear;
        _layoutElement.width = (int)this._banner.Size.x;
        _layoutElement.height = (int)this._banner.Size.y;
        _imageUrl = banner.ImageURL;
        

        _text.text = string.Empty;
        _button.enabled = false;
    }

    public void LocalTextureLoaded(List<Component> victims) {
        _image.color = Color.white;

        _text.text = _banner.Text;
        _text.color = _banner.TextColor;
        _text.fontSize = _banner.FontSize;
        UpdateTextPosition();

        // The button is enabled when there is a trading item or a non-empty OpenUrl, which matches
        // the two branches of BannerClicked.
        _button.enabled = _banner.TradingItem != null || string.IsNullOrEmpty(_banner.OpenUrl) == false;
    }

    private void UpdateTextPosition() {
        _textTransform.leftAnchor.Set(0, _banner.TextPosition.x);
        _textTransform.bottomAnchor.Set(0, _banner.TextPosition.y);
        _textTransform.ResetAndUpdateAnchors();

        // A zero width or height in TextFieldSize selects a fallback of 90 by 24 at font size 20.
        // This overrides the banner font size set in LocalTextureLoaded. For example, a size of
        // (0, 40) still takes the fallback.
        if(_banner.TextFieldSize.x == 0f || _banner.TextFieldSize.y == 0f) {
            _textTransform.width = 90;
            _textTransform.height = 24;
            _textTransform.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _text.fontSize = 20;
        }
        else {
            _textTransform.width = (int)_banner.TextFieldSize.x;
            _textTransform.height = (int)_banner.TextFieldSize.y;
        }
        
        _textTransform.Update();
    }

    public void BannerClicked() {
        // The trading item is used only when OpenUrl is empty. If both are set, the URL is opened
        // instead.
        if(_banner.TradingItem != null && string.IsNullOrEmpty(_banner.OpenUrl)) {
               UIManager.Instance.PurchaseRequired(_banner.TradingItem);
        }
        else if(string.IsNullOrEmpty(_banner.OpenUrl) == false) {
           Application.OpenURL(_banner.OpenUrl);
        }
    }
}
