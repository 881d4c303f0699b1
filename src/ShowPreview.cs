/*
 * Shows and hides a preview widget through alpha and keeps a UIToggle in step with _activeMenu.
 * Each ChangeStatePreview call flips the state, and showing also asks SizePrevWin to set its
 * texture.
 */
using UnityEngine;

public class ShowPreview : MonoBehaviour
{
    private UIWidget _widjet;
    /// <summary>
    /// Fetches the widget on first use, so a call made before Awake still finds it.
    /// </summary>
    private UIWidget widjet
    {
        get
        {
            if (_widjet == null)
            {
                _widjet = GetComponent<UIWidget>();
            }
            return _widjet;
        }
        set { _widjet = value; }
    }

    public SizePreviewWindow SizePrevWin;
    public UIToggle toggler;
    private bool _activeMenu = true;

    private void Awake()
    {
        if (_widjet == null)
        {
            _widjet = GetComponent<UIWidget>();
        }
        toggler.value = _activeMenu;
    }


    private void _show()
    {
        widjet.alpha = 1;
    }

    private void _close()
    {
        widjet.alpha = 0;
    }

    public void ChangeStatePreview()
    {
        if (_activeMenu)
        {
            _close();
        }
        else
        {
            _show();
            SizePrevWin.TextureSet();
        }

        _activeMenu = !_activeMenu;

        toggler.value = _activeMenu;
    }

    public void CloseButtonPreview()
    {
        // Only the toggle changes here; the widget alpha and _activeMenu stay as they are.
        toggler.value = false;
    }
}
