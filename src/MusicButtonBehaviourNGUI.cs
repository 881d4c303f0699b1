/*
 * Drives MusicPlayer from NGUI toggles, saves its state through SettingsManager, and shows
 * ButtonPlayer only while the saved setting says music is muted. Awake sets that button's
 * visibility from the saved settings. Start registers the toggle listeners, loads settings into
 * the player, sets the toggle values, and then marks the component initialized.
 */
using UnityEngine;

public class MusicButtonBehaviourNGUI: MonoBehaviour
{
    public MenuMusicPlayerNGUI menuMusic;
    private bool initialized;
    public GameObject ButtonPlayer;
    public UIToggle StateButtonMute;
    public UIToggle StateButtonLoop;
    
    private void Awake() {
        _replacePictureSound();
    }

    private void Start() {
        StateButtonLoop.onChange.Add(new EventDelegate(ChangeStateLoop));

        // Mute changes notify two listeners in registration order: this component's handler first,
        // then menuMusic.CloseWindowNotMute.
        StateButtonMute.onChange.Add(new EventDelegate(ChangeStateMute));
        StateButtonMute.onChange.Add(new EventDelegate(menuMusic.CloseWindowNotMute));
        GetState();

        // The listeners are already registered, so these assignments can fire them. Because
        // initialized is still false, the mute and loop handlers neither change the player nor
        // save.
        StateButtonMute.value = !MusicPlayer.Source.mute;
        StateButtonLoop.value = !MusicPlayer.Source.loop;

        initialized = true;
        
    }
	
    public void StateChanged()
    {
        if (initialized)
        {
        }
    }
    public void ChangeStateMute()
    {
        if (initialized)
        {
            // SaveState runs before _replacePictureSound because the latter reads the saved mute
            // flag. This order makes the button reflect the new state.
            MusicPlayer.Instance.Mute();
            SaveState();
            _replacePictureSound();
        }
    }

    public void ChangeStateLoop()
    {
        if (initialized)
        {
            MusicPlayer.Instance.Loop();
            SaveState();
        }
    }

    public void SetPrevSong()
    {
        MusicPlayer.Instance.Prev();
        SaveState();
    }

    public void SetNextSong()
    {        
        MusicPlayer.Instance.Next();        

        SaveState();
    }

    private void GetState()
    {
        MusicPlayer.Source.mute = SettingsManager.GetBoolean(SettingsManager.isMusicMuted);
        MusicPlayer.Source.loop = SettingsManager.GetBoolean(SettingsManager.isMusicLoop);
        MusicPlayer.CurrentSong = SettingsManager.GetInt(SettingsManager.CurrentSong);
    }

    private void SaveState()
    {
        SettingsManager.SetBoolean(SettingsManager.isMusicMuted, MusicPlayer.Source.mute);
        SettingsManager.SetBoolean(SettingsManager.isMusicLoop, MusicPlayer.Source.loop);
        SettingsManager.SetInt(SettingsManager.CurrentSong, MusicPlayer.CurrentSong);
    }


    /// <summary>
    /// Visibility follows the SettingsManager value rather than MusicPlayer.Source. It is therefore
    /// current only at load or after SaveState.
    /// </summary>
    private void _replacePictureSound()
    {
        if (SettingsManager.GetBoolean(SettingsManager.isMusicMuted))
        {
            ButtonPlayer.SetActive(true);
        }
        else
        {
            ButtonPlayer.SetActive(false);
        }
    }
}
