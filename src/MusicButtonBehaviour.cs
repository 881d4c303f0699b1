/*
 * Connects Unity UI toggles and buttons to the shared MusicPlayer and saves its mute, loop and
 * current-song state through SettingsManager. Start loads the saved settings into the player and
 * sets the toggles from them. Only then does it set initialized, so toggle callbacks fired during
 * startup are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButtonBehaviour
    :
        MonoBehaviour {
    private bool initialized;
    public Toggle StateButtonMute;
    public Toggle StateButtonLoop;
    
    private void Start() {
        GetState();

        // The toggles show the inverse of the source: isOn true means not muted, or not looping.
        StateButtonMute.isOn = !MusicPlayer.Source.mute;
        StateButtonLoop.isOn = !MusicPlayer.Source.loop;

        initialized = true;

        MenuMusicPlayer.Instance.ChangeMusicButtonSprites();
    }

    public void ChangeStateMute() {
        // Ignores callbacks that fire while Start is still setting the toggles.
        if(initialized) {
            MusicPlayer.Instance.Mute();
            MenuMusicPlayer.Instance.ChangeMusicButtonSprites();

            SaveState();
        }
    }

    public void ChangeStateLoop() {
        if(initialized) {
            MusicPlayer.Instance.Loop();
            SaveState();
        }
    }

    /// <summary>
    /// Song navigation has no initialized guard and saves the resulting state after each step.
    /// </summary>
    public void SetPrevSong() {
        MusicPlayer.Instance.Prev();

        SaveState();
    }

    public void SetNextSong() {
        MusicPlayer.Instance.Next();

        SaveState();

    }

    private void GetState() {
        MusicPlayer.Source.mute = SettingsManager.GetBoolean(SettingsManager.isMusicMuted);
        MusicPlayer.Source.loop = SettingsManager.GetBoolean(SettingsManager.isMusicLoop);
        MusicPlayer.CurrentSong = SettingsManager.GetInt(SettingsManager.CurrentSong);
    }

    private void SaveState() {
        SettingsManager.SetBoolean(SettingsManager.isMusicMuted, MusicPlayer.Source.mute);
        SettingsManager.SetBoolean(SettingsManager.isMusicLoop, MusicPlayer.Source.loop);
        SettingsManager.SetInt(SettingsManager.CurrentSong, MusicPlayer.CurrentSong);
    }
}
