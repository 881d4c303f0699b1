/*
 * Loads textures by path through a lazily created singleton, with at most 30 loads in flight. A
 * request for a path already scheduled or active is merged into the existing one, so one load
 * serves every caller. Update starts one scheduled request per frame and moves it to the active
 * map. On success, targets are filled and the bytes saved locally; on failure, the request is
 * rescheduled until its retries pass 1000.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DLC;
using UnityEngine;

public class LocalTextureLoader : MonoBehaviour
{
    private const int MAX_ATTEMPS_TO_LOAD = 1000;

    private static LocalTextureLoader _instance = null;
    private const int _POOL_SIZE = 30;
    private static bool _isDestroyed = false;

    private Dictionary<string, LocalTextureRequest> _scheduled = new Dictionary<string, LocalTextureRequest>();
    private Dictionary<string, LocalTextureRequest> _active = new Dictionary<string, LocalTextureRequest>();

    public static LocalTextureLoader Instance
    {
        get
        {
            // A destroyed loader is replaced by a new GameObject on next access, starting with
            // empty maps.
            if (_instance == null || _isDestroyed)
            {
                GameObject loaderObject = new GameObject("LocalTextureLoader");
                _instance = loaderObject.AddComponent<LocalTextureLoader>();
                _isDestroyed = false;
            }

            return _instance;
        }
    }

    void OnDestroy()
    {
        _instance = null;
        _isDestroyed = true;
        StopAllCoroutines();
    }

	private void Awake ()
    {	
	}

    private void Update()
    {
        if (_scheduled.Count > 0 && _active.Count < _POOL_SIZE)
        {
            // Dictionary enumeration order is unspecified, so requests need not start in the order
            // they arrived.
            StartTask(_scheduled.First().Value);
        }
    }

    public static int ActiveRequests
    {
        // Counts only scheduled requests, not ones in flight.
        get { return Instance._scheduled.Count; }
    }

    /// <summary>
    /// Requests the texture asynchronously.
    /// </summary>
    /// <param name="author"> Caller of the request. </param>
    /// <param name="path"> Relative or absolute path to the texture. </param>
    /// <param name="victim"> </param>
	public static void RequestTexture(IHaveTexture author, string path, Component victim)
    {
        RequestTexture(author, path, victim, false, Color.white);
    }

    public static void RequestTexture(IHaveTexture author, string path, Component victim, bool hidden, Color32 color)
    {
        if (Instance._scheduled.ContainsKey(path))
        {
            Instance._scheduled[path].Merge(author, victim, hidden);
        }
        else if (Instance._active.ContainsKey(path))
        {
            Instance._active[path].Merge(author, victim, hidden);
        }
        else
        {
            RequestTexture(new LocalTextureRequest(author, path, victim, hidden, color));
        }
    }

    public static void RequestTexture(LocalTextureRequest request)
    {
        // Add throws on a duplicate path; the overload above checks both maps before creating a
        // new request.
        Instance._scheduled.Add(request.Path, request);
    }

    public static void StartTask(LocalTextureRequest request)
    {
        Instance._scheduled.Remove(request.Path);
        Instance.StartCoroutine(Instance.LoadTexture(request));
        Instance._active.Add(request.Path, request);
    }

    /// <summary>
    /// Loads the Texture2D from the path given.
    /// </summary>
    /// <param name="request"> Request with info about texture. </param>
    /// <returns></returns>
    private IEnumerator LoadTexture(LocalTextureRequest request)
    {
        WWW www = new WWW(request.PrefixedPath);
	    yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            request.OnCompleted(www);
            request.saveImageToLocal(www.bytes);
            _active.Remove(request.Path);
        }
        else
        {
            _active.Remove(request.Path);
            // A failed request keeps all merged targets when rescheduled; after 1000 retries it is
            // dropped without notice.
            request.Retries++;
            if (request.Retries <= MAX_ATTEMPS_TO_LOAD)
            {
                RequestTexture(request);
            }
        }
        www.Dispose();
    }
}
