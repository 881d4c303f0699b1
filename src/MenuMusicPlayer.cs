/*
 * Shows and hides a music-player window through a CanvasGroup, driven by the uGUI Toggle on the
 * same object, and swaps the music button's sprites according to mute state. Awake hides the
 * window, subscribes EnableMusicPlayer to the toggle, builds the SpriteSwapper and publishes
 * itself in Instance. Setting toggle.isOn in ChangeToogleState raises the same onValueChanged
 * event, so the window follows the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuMusicPlayer : MonoBehaviour
{
    public static MenuMusicPlayer Instance = null;

    public CanvasGroup CanvasGroupWindow;

    private Toggle toggle;

    [SerializeField] private Sprite[] SpriteGroup1;
    [SerializeField] private Sprite[] SpriteGroup2;
    private SpriteSwapper spriteSwapper;

    private void Awake()
    {
        // All three are changed together, so a hidden window is both invisible and unable to take
        // clicks.
        CanvasGroupWindow.alpha = 0;
        CanvasGroupWindow.interactable = false;
        CanvasGroupWindow.blocksRaycasts = false;
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(EnableMusicPlayer);

        spriteSwapper = new SpriteSwapper(this, SpriteGroup1, SpriteGroup2);
        Instance = this;
    }

    public void EnableMusicPlayer(bool isToggleActive)
    {
        if( isToggleActive )
        {
            CanvasGroupWindow.alpha = 1;
            CanvasGroupWindow.interactable = true;
            CanvasGroupWindow.blocksRaycasts = true;
        }
        else
        {
            CanvasGroupWindow.alpha = 0;
            CanvasGroupWindow.interactable = false;
            CanvasGroupWindow.blocksRaycasts = false;
        }
    }

    public void ChangeToogleState()
    {
        toggle.isOn = !toggle.isOn;
    }

    public void ChangeMusicButtonSprites()
    {
        spriteSwapper.ChangeMusicButtonSprites(MusicPlayer.Source.mute);
    }

    public void CloseWindowNotMute()
    {
        // When muted, flips the toggle, which opens or closes the window through
        // EnableMusicPlayer, and then shows the muted sprites.
        if(MusicPlayer.Source.mute)
        {
            ChangeToogleState();
            ChangeMusicButtonSprites();
        }

    }
}
/// <summary>
/// Finds both images once: the normal one on the given object and the pressed one on its first
/// child. Each sprite group needs at least two entries, index 0 for normal and 1 for pressed; group
/// 1 is used when muted.
/// </summary>
public class SpriteSwapper
{
    private Toggle toggle;

    private Image MusicButtonNormalImage;
    private Image MusicButtonPessedImage;
    private Sprite[] SpriteGroup1;
    private Sprite[] SpriteGroup2;

    public SpriteSwapper(MonoBehaviour behaviour, Sprite[] SpriteGroup1, Sprite[] SpriteGroup2)
    {
        toggle = behaviour.GetComponent<Toggle>();
        MusicButtonNormalImage = behaviour.GetComponent<Image>();
        MusicButtonPessedImage = behaviour.gameObject.transform.GetChild(0).GetComponent<Image>();
        this.SpriteGroup1 = SpriteGroup1;
        this.SpriteGroup2 = SpriteGroup2;
    }

    public void ChangeMusicButtonSprites(bool isMusicOff)
    {
        if(isMusicOff)
        {
            MusicButtonNormalImage.sprite = SpriteGroup1[0];
            MusicButtonPessedImage.sprite = SpriteGroup1[1];
        }
        else
        {
            MusicButtonNormalImage.sprite = SpriteGroup2[0];
            MusicButtonPessedImage.sprite = SpriteGroup2[1];
        }
    }
}
