/*
 * Opens and closes a music-player window made of one NGUI widget by setting its alpha, with
 * _activeMenu holding the open state. Awake subscribes to the static UICamera.onPress event and
 * OnDestroy removes the handler. While the window is open, any press on an object tagged
 * CloseMusicPlayer closes it.
 */
using UnityEngine;

public class MenuMusicPlayerNGUI : MonoBehaviour
{
    public UIWidget playerWidjet;
    public GameObject buttonON;
    public Sprite PathImageButtonActiveMenu;
    public Sprite PathImageButtonDonActiveMenu;
    
    private UI2DSprite im;
    private bool _activeMenu;

    private void Awake()
    {
        playerWidjet.alpha = 0;
        im = buttonON.GetComponent<UI2DSprite>();
        AddCameraListener();
    }

    public void EnableMusicPlayer()
    {
        if (_activeMenu)
        {
            playerWidjet.alpha = 0;
        }
        else
        {
            playerWidjet.alpha = 1;
        }
        _activeMenu = !_activeMenu;
    }

    private void AddCameraListener()
    {
        UICamera.onPress += OnPresss;
    }

    private void RemoveCameraListener()
    {
        UICamera.onPress -= OnPresss;
    }

    private void OnPresss(GameObject sender, bool isPressed)
    {
        if(_activeMenu)
        {
            // The isPressed check limits this to the press, not the release.
            if (isPressed && sender.CompareTag("CloseMusicPlayer"))
                CloseWindow();
        }
    }

    public void CloseWindowNotMute()
    {
        if(MusicPlayer.Source.mute)
            CloseWindow();
    }
    /// <summary>
    /// Keeps the button sprite in step with _activeMenu, but only while music is not muted.
    /// </summary>
    private void _replacePicture()
    {
        if(!MusicPlayer.Source.mute)
        {
            if (_activeMenu)
            {
                im.sprite2D = PathImageButtonActiveMenu;
            }
            else if (!_activeMenu)
            {
                im.sprite2D = PathImageButtonDonActiveMenu;
            }
        }
    }

    public void CloseWindow()
    {
        playerWidjet.alpha = 0;
        _activeMenu = false;
    }

    private void OnDestroy()
    {
        RemoveCameraListener();
    }
}
