/*
 * Holds one texture load shared by every caller of the same path: target components, callers to
 * notify and a tint. The load URL is resolved once and cached. A URL stays as is. A path inside
 * the local folder, or one with a local copy, becomes a file URL. Anything else gets the web
 * prefix and is marked for saving. On completion, targets of exact type UITexture get the texture
 * and tint, and each non-null author is told.
 */
using System.Collections.Generic;
using DLC;
using UnityEngine;
using System.IO;

public class LocalTextureRequest
{
    private string _path = string.Empty;
    private List<Component> _victims;
    private List<IHaveTexture> _authors; 
    private Color32 _color = Color.white;
    private string _prefixedPath = string.Empty;
    public int Retries = 0;
    /// <summary>
    /// Set only by FinalPath when it falls back to the web prefix.
    /// </summary>
    private bool needSaveTexture = false;

    public LocalTextureRequest(IHaveTexture author, string path, Component victim)
    {
        _authors = new List<IHaveTexture> { author };
        _victims = new List<Component> { victim };
        _path = path;
    }

    public LocalTextureRequest(IHaveTexture author, string path, Component victim, bool hidden, Color32 color):this(author, path, victim)
    {
        _color = color;
        // Hidden targets stay transparent until the texture arrives; targets that are not
        // UITexture are skipped by the empty catch.
        if (hidden)
        {
            foreach (Component victim1 in _victims)
            {
                try
                {
                    (victim1 as UITexture).color = Color.clear;
                }
                catch
                {
                }
            }
        }
    }

    public string Path
    {
        get { return _path; }
    }

    public string PrefixedPath
    {
        get
        {
            // First use also decides needSaveTexture, so saveImageToLocal depends on this getter
            // having run.
            if (string.IsNullOrEmpty(_prefixedPath))
            {
                _prefixedPath = FinalPath;
            }
            return _prefixedPath;
        }
    }

    private string UrlPath
    {
        get { return URLManager.AddPrefix(_path); }
    }

    private string LocalPath
    {
        get { return FileUtils.CombinePath(DLC.Location.Local, _path); }
    }

    /// <summary>
    /// Writes to the local copy only when the texture was fetched from the web because no local
    /// file existed; the copy's folder is created first.
    /// </summary>
    public void saveImageToLocal(byte[] bytes)
    {
        if (FileUtils.IsURL(PrefixedPath) && needSaveTexture)
        {
            string path = System.IO.Path.GetDirectoryName(LocalPath);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            File.WriteAllBytes(LocalPath, bytes);
        }
    }

    private string FinalPath
    {
        get
        {
            if (FileUtils.IsURL(_path))
                return _path;
            // Contains, not StartsWith: any path with the local folder text anywhere counts as
            // local.
            if (_path.Contains(DLC.Location.Local))
            {
                return "file://" + _path;
            }
            string pathInLocal = FileUtils.CombinePath(DLC.Location.Local, _path);
            if (File.Exists(pathInLocal))
            {
                return "file://" + pathInLocal;
            }
            needSaveTexture = true;
            return URLManager.AddPrefix(_path);
        }
    }

    public void Merge(IHaveTexture author, Component victim)
    {
        _victims.Add(victim);
        _authors.Add(author);
    }

    public void Merge(IHaveTexture author, Component victim, bool hidden)
    {
        _victims.Add(victim);
        _authors.Add(author);

        if (hidden)
        {
            try
            {
                (victim as UITexture).color = Color.clear;
            }
            catch
            {
            }
        }
    }

    public void OnCompleted(WWW www)
    {
        foreach (Component victim in _victims)
        {
            // Exact type match, so subclasses of UITexture are not filled.
            if ((victim != null) && victim.GetType() == typeof(UITexture))
            {
                (victim as UITexture).mainTexture = www.textureNonReadable;
                (victim as UITexture).color = _color;
            }
        }

        foreach (IHaveTexture author in _authors)
        {
            if (author != null)
            {
                // Each author gets the full list of targets, including those merged from other
                // callers.
                author.LocalTextureLoaded(_victims);
            }
        }
    }
}
