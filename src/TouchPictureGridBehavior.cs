/*
 * Makes a preview picture clickable. Start points the button's tween at the preview image and adds
 * a handler that asks UIManager for the purchase prompt. AddScriptPicture attaches this behaviour,
 * and OnDestroy clears all the button's click handlers.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class TouchPictureGridBehavior : MonoBehaviour {
    UIButton _button;
    RectTransform _rectButton;

    void Start () {
       _settingButton();
    }

    void _settingButton()
    {
         _button = GetComponent<UIButton>();
        _button.tweenTarget = GetComponent<PreviewImageBehaviour>().image.cachedGameObject;     
        _button.onClick.Add(new EventDelegate(ClickPicture));
    }

    public void ClickPicture()
    {
      UIManager.Instance.PurchaseRequired();
    }

    public static void AddScriptPicture(GameObject current)
    {
        current.AddComponent<TouchPictureGridBehavior>();
    }

    void OnDestroy()
    {
        _button.onClick.Clear();
    }

}
