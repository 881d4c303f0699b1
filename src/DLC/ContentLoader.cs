/*
 * Keeps the downloadable content catalogue in step between disk, the remote store list and the UI.
 * Content.Instance is the shared model. Load reads it from an XML file and Save writes it back.
 * Fetch downloads the remote list, and its callback merges that list into the model through
 * ContentStoreParser, then queues banners, covers and picture-set archives on MonoDownloader.
 * Archive callbacks move each picture set through DOWNLOADING, NOT_UNPACKED and then AVAILABLE or
 * NOT_DOWNLOADED, saving when a download or unpack finishes. Init must run before a fetch
 * completes, because OnJSONDownloaded calls the store event handler that Init creates.
 */
using System;
using UnityEngine;
using System.IO;
using System.Linq;

using System.Collections.Generic;

using DLC.Downloader;

namespace DLC
{
    public class ContentLoader
    {
        //Singleton stuff
        private static ContentLoader _instance;

        /// <summary>
        /// Created by Init and used again after every successful fetch to report that content has
        /// loaded.
        /// </summary>
        private static DLC.Purchases.StoreEventHandler storeEventHandler;

        public static ContentLoader Instance
        {
            get
            {
                // First access also runs Load, so reading Instance replaces Content.Instance with
                // the saved file, or creates and saves an empty one.
                if (_instance == null)
                {
                    _instance = new ContentLoader();
                    Load();
                }

                return _instance;
            }
        }
        //Singleton stuff

        public ContentLoader () {}

        private delegate void CallbackContentListFetched(bool isCompleted);
        /// <summary>
        /// fetchUpdates resets this event to no handlers before each download starts.
        /// </summary>
        private event CallbackContentListFetched fetchCallbacks;

        /// <summary>
        /// Set while a content-list download is outstanding, so repeated Fetch calls start only one
        /// download. OnJSONDownloaded clears it whether or not the download succeeded.
        /// </summary>
        private static bool _fetchRequested = false;
        private static bool _initialized = false;
        /// <summary>
        /// Starts a day and an hour in the past, so IsExpired is true until the first successful
        /// fetch sets it to the current time.
        /// </summary>
        private static DateTime _lastUpdated = DateTime.Now.AddDays(-1).AddHours(-1);

        private Content fetchedUpdate = new Content();

        [System.Xml.Serialization.XmlIgnore]
        public static bool IsExpired
        {
            get
            {
                // True when more than an hour has passed since the last successful fetch, or when
                // today is at least two calendar days after that fetch's date. For example, an
                // update at 10:30 counts as expired just after 11:30.
                return _lastUpdated.AddHours(1) < DateTime.Now || _lastUpdated.Date.AddDays(1) < DateTime.Now.Date;
            }
        }

        public static void Init()
        {
            // The guard makes the store handler, the store initialization and this Load run only
            // once, since the flag is static.
            if (!_initialized)
            {
                _initialized = true;

                storeEventHandler = new DLC.Purchases.StoreEventHandler();
                Soomla.Store.SoomlaStore.Initialize(new DLC.Purchases.GoodOldPuzzlesStore());

                Load();
                DLC.Purchases.StoreUpdateService.UpdateStore();

                // Reports the content read from disk; OnJSONDownloaded reports again after each
                // successful fetch.
                storeEventHandler.onContentLoaded();
            }
        }

        private static string GetStoragePath()
        {
            // Load and Save both use this one path under Location.Local.
            return FileUtils.CombinePath(Location.Local, "Content_v2.xml");
        }

        public static void Save()
        {
            string path = GetStoragePath();

            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Content));
            // FileMode.Create truncates an existing file, so each Save writes the whole model
            // afresh.
            Stream outStream = new FileStream(path, FileMode.Create);

            // Serializes the shared Content.Instance, not this loader, as indented UTF-8 XML.
            serializer.Serialize(new System.Xml.XmlTextWriter(outStream, System.Text.Encoding.UTF8) { Formatting = System.Xml.Formatting.Indented }, Content.Instance);

            outStream.Close();
        }

        public static void Load()
        {
            string path = GetStoragePath();

            if ( File.Exists(path) )
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Content));
                using (Stream inputStream = new FileStream(path, FileMode.Open))
                {
                    // A file that isn't valid XML for Content makes Deserialize throw, and the
                    // exception reaches the caller.
                    Content.Instance = serializer.Deserialize(inputStream) as Content;
                }
            }
            else
            {
                Content.Instance = new Content();
                // Writes the empty model at once so the file exists for the next Load.
                Save();
            }
        }

        public static void Fetch()
        {
            if (!_fetchRequested)
            {
                // Going through Instance also runs the first Load if the singleton did not exist
                // yet.
                Instance.fetchUpdates();
                _fetchRequested = true;
            }
        }

        private void fetchUpdates()
        {
            fetchCallbacks = null;

            if ( File.Exists(URLManager.LocalContentListURL) )
            {
                // The previous copy is removed first, so if this download fails, no local content
                // list remains.
                File.Delete(URLManager.LocalContentListURL);
            }

            // OnJSONDownloaded is attached only when no task for this URL exists yet. Otherwise
            // the existing task is returned and keeps its own callbacks.
            MonoDownloader.Instance.StartDownload(URLManager.ExternalContentListURL, URLManager.LocalContentListURL, OnJSONDownloaded);
        }

        private void OnJSONDownloaded(DownloaderTask task)
        {
            // The downloader calls this on success and again after its last retry fails, so a
            // later Fetch can start in either case.
            _fetchRequested = false;

            if (task.IsSuccesfull)
            {
                // The body is read from the WWW response, not from the local copy the task saved.
                String contentJSONString = task.Www.text;

                if (Content.Instance == null)
                {
                    Content.Instance = new Content();
                }

                // The parser changes the given model in place and returns it, so this assignment
                // keeps the same object.
                Content.Instance = DLC.Marshalling.ContentStoreParser.Parse(contentJSONString, Content.Instance);


                //Request assets (banners, covers..)
                RequestAllBanners(Content.Instance.StoreBanners.Values.ToList());
                RequestAllPictureSetsCovers();
                // Store data is updated and its market items refreshed before onContentLoaded is
                // raised.
                DLC.Purchases.StoreUpdateService.UpdateStore();
                DLC.Purchases.StoreUpdateService.RefreshMarketItems();
                storeEventHandler.onContentLoaded();

                //Request archives
                foreach (PictureSet pictureSet in Content.Regular.Values)
                {
                    if ( pictureSet.Autoload )
                    {
                        // Only autoload sets get a fresh status before the checks below; the
                        // others keep their saved status.
                        pictureSet.UpdateStatus();
                    }
                    //Download autoLoad archives or archives that is downloading
                    if ( pictureSet.Status == PictureSetStatus.DOWNLOADING || ( pictureSet.Autoload
                         && pictureSet.Status != PictureSetStatus.OBSOLETE && pictureSet.Status != PictureSetStatus.NOT_UNPACKED
                         && pictureSet.Status != PictureSetStatus.UNPACKING && pictureSet.Status != PictureSetStatus.AVAILABLE) )
                    {
                        Debug.Log("\t\t" + pictureSet.Status + "\tDownload required: " + pictureSet.ExternalArchivePath + " == "+pictureSet.ArchivePath);
                        // A set is downloaded when it is already marked DOWNLOADING, or when it
                        // autoloads and is in none of OBSOLETE, NOT_UNPACKED, UNPACKING or
                        // AVAILABLE. RequestArchive then sets DOWNLOADING, so the unpack check
                        // below skips that set in this pass.
                        RequestArchive(pictureSet);
                    }

                    if ( ( pictureSet.Status == PictureSetStatus.NOT_UNPACKED
                      || pictureSet.Status == PictureSetStatus.UNPACKING ) || ( pictureSet.Autoload && pictureSet.Status == PictureSetStatus.NOT_UNPACKED ) )
                    {
                        // A set left NOT_UNPACKED or UNPACKING is unpacked whether or not it
                        // autoloads. An example is a set saved as NOT_UNPACKED by
                        // OnArchiveDownloaded whose unpack never finished.
                        unpackArchive(pictureSet);
                    }
                }

                // Persists the merged model together with any statuses set in the loop.
                Save();

                // DontRequireReceiver means no error is raised when nothing handles the message.
                UIManager.TransmitMessage("ContentUpdateFetched", null, SendMessageOptions.DontRequireReceiver);

                
                if (MusicPlayer.Instance != null && MusicPlayer.Instance.NeedUpdateMusic )
                {
                    MusicPlayer.Instance.LoadMusic();
                }
                // Set only on success, so IsExpired stays true after a failed fetch.
                _lastUpdated = System.DateTime.Now;
            }
        }

        private static void RequestAllBanners(List<StoreBanner> bannersList  )
        {
            foreach ( StoreBanner banner in bannersList )
            {
                // Empty, rooted and '..' paths are rejected, so the combined path stays under
                // Location.Local.
                if ( !IsContainedRelativePath(banner.ImageURL) )
                {
                    Debug.LogWarning("Skipping banner with invalid image path: " + banner.ImageURL);
                    continue;
                }
                var filePath = FileUtils.CombinePath(Location.Local, banner.ImageURL);
                if ( !File.Exists(filePath) )
                {
                    // Only missing images are downloaded, and no callback is attached.
                    MonoDownloader.Instance.StartDownload(banner.FullImageURL, filePath, null);
                }
            }
        }

        /// <summary>
        /// Both slash kinds split segments. For example, 'banners/top.png' passes, while
        /// 'banners/../../x.png', 'a\..\x.png', a rooted path and an empty string all fail.
        /// </summary>
        private static bool IsContainedRelativePath(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath) || Path.IsPathRooted(relativePath))
            {
                return false;
            }
            foreach (string segment in relativePath.Split('/', '\\'))
            {
                if (segment == "..")
                {
                    return false;
                }
            }
            return true;
        }

        private static void RequestAllPictureSetsCovers( )
        {
            foreach (PictureSet pictureSet in Content.Regular.Values)
            {
                if (!pictureSet.isCoverAvailable )
                {
                    RequestMainCover(pictureSet);
                }
            }
        }

        public static void RequestMainCover(PictureSet pictureSet)
        {
            loadCover(pictureSet.ExternalCoverPath, pictureSet.CoverPath);
        }

        public static void RequestAllCovers(PictureSet set)
        {
            // Walks from the last picture to the first. Pictures must hold at least Size entries.
            for (var i = set.Size - 1; i >= 0; i--)
            {
                loadCover(set.Pictures[i].ExternalCoverPath, set.Pictures[i].CoverPath);
            }
        }

        private static void loadCover(string ExternalCoverPath,string CoverPath)
        {
            // An existing file is reported to the UI at once. A downloaded one is reported through
            // OnCoverDownloaded, which also runs after the final failed attempt.
            if (!File.Exists(CoverPath) )
            {
                MonoDownloader.Instance.StartDownload(ExternalCoverPath, CoverPath, OnCoverDownloaded);
            }
            else 
            {
                UIManager.OnPackageCoverReady(CoverPath);
            }
        }

        private static void RequestArchive(PictureSet pictureSet)
        {

            // StartDownload returns null when the URL is known only in the completed or failed
            // lists, and then no alias is set. OnArchiveDownloaded needs the alias parameter to
            // find the set.
            var task = MonoDownloader.Instance.StartDownload(pictureSet.ExternalArchivePath, pictureSet.ArchivePath, OnArchiveDownloaded);
            if ( task != null )
            {
                task.SetParameter("alias", pictureSet.Alias);
            }
            // The set is marked DOWNLOADING even when no new task was created, and this status is
            // not saved here.
            pictureSet.Status = PictureSetStatus.DOWNLOADING;
            UIManager.StartDownloadingArchives(pictureSet.Alias);
        }

        public static void RequestArchive(string alias)
        {
            // Unknown aliases are ignored.
            var pictureSet = Content.GetPictureSet(alias);

            if ( pictureSet != null )
            {
                RequestArchive(pictureSet);
            }
        }

        private void OnPictureSetCreated(PictureSet pictureSet)
        {
            var e = new ContentLoaderEvent();
            e.Alias = pictureSet.Alias;
            if ( PackageSelectorBuilder.instance != null)
            {
                PackageSelectorBuilder.instance.CreateSet(e);
            }
        }

        private static void OnCoverDownloaded(DownloaderTask task)
        {
            UIManager.OnPackageCoverReady(task.To);
        }

        private static void OnArchiveDownloaded(DownloaderTask task)
        {
            // Archive tasks created through RequestArchive carry this parameter.
            String alias = (task.Parameters["alias"]).ToString();

            var pictureSet = Content.GetPictureSet(alias);

            if (pictureSet != null && task.IsSuccesfull)
            {
                // NOT_UNPACKED is saved before unpacking starts. If unpacking does not finish, the
                // next successful fetch sees this status and unpacks again.
                pictureSet.Status = PictureSetStatus.NOT_UNPACKED;
                Save();
                UIManager.NeedShowLoadingScreenImeediatly(alias);
                unpackArchive(pictureSet);
            }
            else if (pictureSet != null)
            {
                // Every attempt failed, so there is nothing to unpack.
                UnZipCompleted(false, alias);
            }
        }

        private static void unpackArchive(PictureSet pictureSet)
        {
            if (File.Exists(pictureSet.ArchivePath))
            {
                UnZip.unZipFile(pictureSet.ArchivePath, URLManager.ArchivesRoot, pictureSet.Alias, UnZipCompleted);
            }
            else
            {
                pictureSet.Status = PictureSetStatus.DOWNLOADING;
                // With no archive on disk, the set is downloaded again by alias, and
                // OnArchiveDownloaded later returns here to unpack it.
                DLC.ContentLoader.RequestArchive(pictureSet.Alias);
            }
        }

        private static void UnZipCompleted(bool isCompleted, string alias)
        {
            var pictureSet = Content.GetPictureSet(alias);

            if (pictureSet != null)
            {
                // A set that could not be unpacked can be downloaded again.
                pictureSet.Status = isCompleted ? PictureSetStatus.AVAILABLE : PictureSetStatus.NOT_DOWNLOADED;

                var e = new ContentLoaderEvent();
                e.Alias = alias;
                e.Status = pictureSet.Status;
                if (UIManager.Instance != null)
                {
                    UIManager.Instance.ArchiveProcessed(e);
                }
                // Saving the final status lets AVAILABLE or NOT_DOWNLOADED survive a restart.
                DLC.ContentLoader.Save();
            }
        }

        public float GetProgress()
        {
            // Returns the combined progress of every download in MonoDownloader, not only this
            // loader's.
            return (MonoDownloader.Instance.Progress);
        }
    }
}
