/*
 * Persistent singleton music player. It builds a playlist from the Content track table, starts
 * downloads for tracks whose local file is too short, and streams the current track from disk into
 * the shared AudioSource. Tracks are SoundTrackInfo entries, sorted by id when they are added and
 * kept unique by file name. Update moves to the next loaded track when playback ends, and a
 * finished download marks its entry loaded.
 */
using Analytics;
using DLC;
using DLC.Downloader;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    private AudioClip track;
    private PLAYER_DIRECTION direction;

    public static MusicPlayer Instance = null;
    public string PathFolderMusic;
    public static AudioSource Source;
    /// <summary>
    /// This is an index into the sorted _player list, not a track id. It is static and is saved to
    /// settings after each play.
    /// </summary>
    public static int CurrentSong;
    private int _countSong;
    [HideInInspector]
    public bool NeedUpdateMusic;

    bool pausedState;
    bool needChangeSong;
    bool initialize;

    List<SoundTrackInfo> _player;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            DestroyImmediate(gameObject);
        }else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            if(Source == null)
            {
                InitialiZeSource();
            }
        }
    } 
    
	void Start () {
        direction = PLAYER_DIRECTION.RIGHT;
        _player = new List<SoundTrackInfo>();

        NeedUpdateMusic = false;

        LoadMusic();
        PlayDefaultMusic();
    }

    private void PlayDefaultMusic()
    {
        // Falls back to the bundled streaming-assets track when no tracks are listed, or
        // CurrentSong is out of range or not downloaded yet.
        if (_player.Count > 0 && CurrentSong < _player.Count && _player[CurrentSong].isTrackLoaded)
        {
            StartCoroutine(_loadLocal(CurrentSong, true));
        }
        else
        {
            _countSong = 1;
            SoundTrackInfo info = new SoundTrackInfo();
            info.Filename = "3-compressed.mp3";
            info.id = 3;
            info.LocalStoragePath = Path.Combine(Application.streamingAssetsPath, info.Filename);
            info.isTrackLoaded = true;

            AddTrackToPlayer(info);
            // The list is sorted by id, so the fallback need not be first.
            CurrentSong = _player.IndexOf(info);
            StartCoroutine(_loadLocal(CurrentSong, true));
        }
    }
	
	void Update () {
        
	    // Advances only after Play has run once, while the app is not paused and no next clip is
	    // loading, and never when muted or looping.
	    if(Source.clip != null && !pausedState && !Source.isPlaying && initialize && !needChangeSong && !Source.mute && !Source.loop)
        {
            Next();
        }
	}

    void OnApplicationPause(bool pauseStatus)
    {
        pausedState = pauseStatus;
    }

    public void Play(AudioClip track)
    {
        initialize = true;
        Source.clip = track;
        Source.Play();
    }

    public void Next()
    {
        direction = PLAYER_DIRECTION.RIGHT;
        PlayPreviousOrNextTrack();
    }

    private void PlayPreviousOrNextTrack()
    {
        int index = getNextPlayerPosition();

        // When the chosen entry is not loaded, nothing happens and CurrentSong keeps its value.
        if (_player[index].isTrackLoaded)
        {
            CurrentSong = index;
            StartCoroutine(_loadLocal(CurrentSong, true));
        }
    }

    /// <summary>
    /// Scans from CurrentSong in the current direction for the first loaded entry, and falls back
    /// to the list edge when none is found. For example, with 3 entries, CurrentSong 2 and RIGHT,
    /// the loop does not run and 0 is returned. The fallback index may itself be unloaded.
    /// </summary>
    private int getNextPlayerPosition()
    {
        if (direction == PLAYER_DIRECTION.RIGHT)
        {
            for(int i = CurrentSong + 1; i < _player.Count; i++)
            {
                if (_player[i].isTrackLoaded)
                {
                    return i;
                }
            }           

            return 0;
        }
        else
        {
            for (int i = CurrentSong - 1; i >= 0 ; i--)
            {
                if (_player[i].isTrackLoaded)
                {
                    return i;
                }
            }

            return _player.Count - 1;
        }
    }

   public void Prev()
    {
        direction = PLAYER_DIRECTION.LEFT;
        PlayPreviousOrNextTrack();
    }

    public void Mute()
    {
        Source.mute = !Source.mute;
    }

    public void Loop()
    {
        Source.loop = !Source.loop;
    }

    private void AddTrackToPlayer(SoundTrackInfo trackInfo)
    {
        // Entries match by file name. A match is replaced in place without re-sorting, while a new
        // entry triggers a full sort by id.
        bool trackAlreadyInList = _player.Exists(item => item.Filename == trackInfo.Filename);

        if (trackAlreadyInList)
        {
            int index = _player.FindIndex(item => item.Filename == trackInfo.Filename);
            _player[index] = trackInfo;
        }
        else
        {
            _player.Add(trackInfo);
            SortPlayerList();
        }
    }

    private void SortPlayerList()
    {
        // OrderBy is stable, so entries with equal ids keep their insertion order. It also
        // replaces the list object.
        _player = _player.OrderBy(item => item.id).ToList();
    }

    #region Public Methods

    public void InitialiZeSource()
    {
        Source = gameObject.GetComponent<AudioSource>();
    }

    public void LoadMusic()
    {        
        // Only the keys "1" through the table's count are visited, and _load skips any of those
        // that are absent.
        _countSong = Content.Tracks.Count;

        if (_countSong > 0)
        {
            NeedUpdateMusic = false;

            for (int i = 0; i < _countSong; i++)
            {
                _load(i + 1);
            }
        }
        else
        {
            // An empty table sets NeedUpdateMusic, and a later call that finds tracks clears it
            // again.
            NeedUpdateMusic = true;
        }
    }
    #endregion

    #region Coroutines

    private long GetLocalFileSize(string path)
    {
        if (File.Exists(path))
        {
            FileInfo info = new FileInfo(path);
            return info.Length;
        }

        return 0;
    }

    private IEnumerator _loadLocal(int index, bool needToPlay)
    {
        if (_player[index] != null)
        {
            // Raised before the request starts and lowered only after it completes, so Update
            // cannot call Next while a clip is loading.
            needChangeSong = true;
            WWW www = new WWW(_player[index].LocalStoragePath);

            // Yielding the WWW object suspends the coroutine until the request finishes, and the
            // loop rechecks isDone.
            while(!www.isDone)
            {
                yield return www;
            }
            needChangeSong = false;

            if(track != null)
            {
                // The previous clip is destroyed before the new one replaces it, so decoded clips
                // do not pile up.
                DestroyImmediate(track);
            }

            // Streams the clip as non-3D MPEG, so every path, bundled or downloaded, is read as
            // MP3.
            track = www.GetAudioClip(false, true, AudioType.MPEG);

            if (needToPlay)
            {
                Play(track);
                SettingsManager.SetInt(SettingsManager.CurrentSong, MusicPlayer.CurrentSong);
            }
        }
    }

    #endregion

    private void _load(int index)
    {
        if (Content.Tracks.ContainsKey(index.ToString()))
        {
            Soundtrack track = Content.Tracks[index.ToString()];

            string url = URLManager.GetPathSound(track.TrackUrl, track.FileName);
            string localStoragePath = Path.Combine(Application.persistentDataPath, track.FileName);
            long localTrackSize = GetLocalFileSize(localStoragePath);

            // A download starts whenever the local file is shorter than TrackLength, including
            // when it does not exist.
            if (localTrackSize < track.TrackLength)
            {
                MonoSingleton<MonoDownloader>.Instance.StartDownload(url, localStoragePath, OnDownloadCompleted);
            }

            SoundTrackInfo info = new SoundTrackInfo();
            info.id = index;
            info.LocalStoragePath = "file:///" + localStoragePath;
            info.Filename = track.FileName;

            // Any nonzero local size marks the entry loaded, including a file still shorter than
            // TrackLength.
            if (localTrackSize > 0)
            {
                info.isTrackLoaded = true;
            }else
            {
                info.isTrackLoaded = false;
            }

            AddTrackToPlayer(info);
        }
    }

    private void OnDownloadCompleted(DownloaderTask task)
    {
        int trackIndex = _player.FindIndex(item => item.LocalStoragePath == "file:///" + task.To);
        _player[trackIndex].isTrackLoaded = true;
    }

    private enum PLAYER_DIRECTION
    {
        LEFT,
        RIGHT
    }
}
