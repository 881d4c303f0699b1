/*
 * Wraps one download of a URL to a file path with Unity's WWW across retries. Start begins an
 * attempt, and Update is polled each frame. On finish, the task writes the bytes to its path on
 * success and raises taskFinished. It then raises taskFinishedSucsess only on success or once
 * attempts exceed MonoDownloader.MAX_ATTEMPTS_TO_LOAD.
 */
using UnityEngine;

using System.Collections.Generic;
using System.IO;

namespace DLC
{
	public class DownloaderTask
	{
		public delegate void TaskFinished(DownloaderTask task);

		public event TaskFinished taskFinishedSucsess;
		public event TaskFinished taskFinished;

		private int _currentAttempt = 0;
		private string _from;
		private string _to;
		private Dictionary<string,object> _parameters = new Dictionary<string,object>();

		private WWW _www;


		public DownloaderTask(string from, string to)
		{
			_from = from;
			_to = to;

		}


		public int CurrentAttempt
		{
			get {return _currentAttempt;}
		}
		
		public string From
		{
			get {return _from;}
		}
		
		public string To
		{
			get {return _to;}
		}

		public Dictionary<string, object> Parameters
		{
			get{ return _parameters;}
		}

		public WWW Www
		{
			get{ return _www;}
		}

		public bool Started
		{
			get {return _www != null;}
		}

		public bool Completed 
		{
			get {
				// Requires progress of exactly 1 as well as isDone.
				return Started && _www.isDone && _www.progress == 1 ;
			}
		}

		public bool Failed
		{
			get {
				// Reads _www, so it must be used only after Start.
				return !string.IsNullOrEmpty(_www.error);
			}
		}

		public bool IsSuccesfull
		{
			get{ return Completed && string.IsNullOrEmpty(_www.error); }
		}

		public void OnTaskFinished()
		{
			if ( taskFinished != null )
			{
				// Bytes are saved only when taskFinished has a handler;
				// MonoDownloader.StartDownload always attaches one.
				if (IsSuccesfull)
				{
					SaveTask();
				}

				taskFinished( this );

			}
		}

		private void OnTaskFinishedSucsess()
		{
			if ( taskFinishedSucsess != null )
			{
				// Uses the same limit as MonoDownloader.Complete, so the caller is told once,
				// either on success or after the final failed attempt.
				if (IsSuccesfull || _currentAttempt > Downloader.MonoDownloader.MAX_ATTEMPTS_TO_LOAD)
				{
					taskFinishedSucsess( this );
				}
			}
		}

		public void OnProgressChanged(float value)
		{
		}


		public DownloaderTask SetParameter(string key, object value)
		{
			if (! _parameters.ContainsKey(key))
			{
				_parameters.Add(key,value);
			}
			else 
			{
				_parameters[key] = value;
			}

			return this;
		}

		public void SetParameters(Dictionary<string, object> parameters)
		{
			foreach (string key in parameters.Keys)
			{
				SetParameter(key, parameters[key]);
			}
		}

		public void Start()
		{
			// Counted before the request starts, so the first attempt is 1.
			_currentAttempt++;
			// A retry lets go of the failed attempt's download first.
			if (_www != null)
			{
				_www.Dispose();
			}
			_www = new WWW(_from);
		}

		public void Update()
		{
			if ( Started )
			{
				if ( Completed || Failed )
				{
					OnTaskFinished();
					OnTaskFinishedSucsess();
				}
				else 
				{
					OnProgressChanged(_www.progress);
				}
			}
		}

		private void SaveTask()
		{
			// Skips empty bodies, so a zero-byte response leaves any existing file untouched.
			if (Completed && _www.bytesDownloaded > 0 && string.IsNullOrEmpty(_www.error))
			{

				File.WriteAllBytes(_to, _www.bytes );
                FileUtils.SetNoBackupFlag(_to);
			}

		}
	}
}
