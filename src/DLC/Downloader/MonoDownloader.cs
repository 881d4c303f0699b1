/*
 * Runs downloads keyed by source URL, at most _maxActiveSlots at a time (3 by default).
 * StartDownload puts a task in _scheduled. Each Update polls the active tasks, moves scheduled
 * ones into free slots, then drops finished tasks from _active. Complete sends a task to
 * _completed after success or once its attempts are used up, and otherwise to _failed. A coroutine
 * moves failed tasks back to _scheduled every 60 seconds.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using Analytics;

using DLC.Downloader;

namespace DLC.Downloader
{
    public class MonoDownloader : MonoSingleton<MonoDownloader>
    {


        /// <summary>
        /// Complete gives up once CurrentAttempt exceeds this value, so a URL is tried at most six
        /// times: the sixth failed Start leaves CurrentAttempt at 6.
        /// </summary>
        public const int MAX_ATTEMPTS_TO_LOAD = 5;


        [SerializeField] private int _maxActiveSlots = 3;


        private Dictionary<string, DownloaderTask> _scheduled = new Dictionary<string, DownloaderTask>();
        private Dictionary<string, DownloaderTask> _active = new Dictionary<string, DownloaderTask>();
        private List<string> _completed = new List<string>();
        private Dictionary<string, DownloaderTask> _failed = new Dictionary<string, DownloaderTask>();

        private bool needWorkCorutine = false;

        public int ActiveSlots
        {
            get { return _active.Count; }
        }

        private bool HasScheduledTasks
        {
            get { return _scheduled.Count > 0; }
        }

        public int TotalTasks
        {
            // Counts failed tasks waiting for a retry, but not completed ones.
            get { return (ActiveSlots + _scheduled.Count + _failed.Count); }
        }

        public float Progress
        {
            get
            {
                float progress = 0f;
                foreach (DownloaderTask task in _active.Values)
                {
                    progress += task.Www.progress;
                }

                // Averages the active downloads' progress over all active, scheduled and failed
                // tasks. For example, active tasks at 0.5 and 1.0 plus one scheduled task give 1.5
                // / 3 = 0.5.
                if (TotalTasks > 0)
                {
                    progress /= TotalTasks;
                }

                return progress;
            }
        }

        private void Start()
        {
            needWorkCorutine = true;
            StartCoroutine(AddFailedToShedule());
        }

        public DownloaderTask StartDownload(string from, string to, DownloaderTask.TaskFinished callback)
        {
            // URLs are the keys, so a second request for the same URL gets the existing task
            // without attaching its callback. While the URL is only in the completed or failed
            // lists, the result is null.
            if (!HasTask(from))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                var task = new DownloaderTask(from, to);
                _scheduled.Add(from, task);
                task.taskFinished += Complete;
                // The caller's callback is on the other event, which DownloaderTask raises after
                // taskFinished.
                task.taskFinishedSucsess += callback;
                return task;

            }
            else
            {
               return getTask(from);
            }


        }

        private DownloaderTask getTask(string key)
        {
            return _scheduled.ContainsKey(key)
                ? _scheduled[key]
                : _active.ContainsKey(key)
                    ? _active[key]
                    : null;

        }


        void Update()
        {

            //Check the progress of current active downloads.
            if (ActiveSlots > 0)
            {
                foreach (DownloaderTask task in _active.Values)
                {
                    // Task.Update may call Complete, which only touches _completed and _failed, so
                    // _active does not change during this loop.
                    task.Update();

                }
            }

            //If there is active slot for loading - start as long as there is active slot.
            while (HasScheduledTasks && ActiveSlots < _maxActiveSlots)
            {
                StartTask(_scheduled.First().Value);
            }


            // Finished tasks leave _active only here, at the end of the frame in which they
            // finished, so each task raises its events once.
            foreach (DownloaderTask task in _failed.Values) //cleanup Downloader active list
            {
                _active.Remove(task.From);
            }

            foreach (string key in _completed) 
            {
                _active.Remove(key);
            }

            _completed.Clear();

        }

        private void Complete(DownloaderTask task)
        {
            if (task.IsSuccesfull || task.CurrentAttempt > MAX_ATTEMPTS_TO_LOAD)
            {
                _completed.Add(task.From);
                return;
            }

            _failed.Add(task.From, task);
        }

        private IEnumerator AddFailedToShedule()
        {
            while (needWorkCorutine)
            {
                foreach (DownloaderTask task in _failed.Values)
                {
                    // A task stays in _failed until this pass, and HasTask keeps reporting its
                    // URL, so a new request for it creates no duplicate.
                    _scheduled.Add(task.From, task);
                }

                _failed.Clear();

                // Failed tasks wait up to a minute before their next attempt.
                yield return new WaitForSeconds(60);
            }


        }

        private void StartTask(DownloaderTask task)
        {

            if (ActiveSlots < _maxActiveSlots)
            {
                _scheduled.Remove(task.From);
                _active.Add(task.From, task);
                task.Start();
            }
        }

        public bool HasTask(string key)
        {
            return _active.ContainsKey(key) || _scheduled.ContainsKey(key) || _completed.Contains(key) || _failed.ContainsKey(key);
        }
    }
}
