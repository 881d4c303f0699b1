/*
 * Value struct holding a set alias, its status, a value and a downloader task type.
 */
using System;

namespace DLC
{
    public struct ContentLoaderEvent
    {
        public string Alias;
        public PictureSetStatus Status;
        public float Value;
        public DLC.Downloader.DownloaderTaskType Type;
    }
}
