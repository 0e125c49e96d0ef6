// Stands in for the engine's WWW and WWWForm: a real HTTP GET (or POST of a form) started when made, or
// a file read for file:// addresses. A coroutine that yields it waits until isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed partial class WWW
	{
		private static readonly HttpClient sClient = new HttpClient();

		private readonly Task _task;
		private byte[] _bytes = new byte[0];
		private string _error;

		public WWW(string pUrl) : this(pUrl, null)
		{
		}

		public WWW(string pUrl, WWWForm pForm)
		{
			url = pUrl;
			_task = Task.Run(() => Fetch(pForm));
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return _task.IsCompleted; }
		}

		/// <summary>Null when the request worked; else what went wrong.</summary>
		public string error
		{
			get { return isDone ? _error : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? _bytes : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		private async Task Fetch(WWWForm pForm)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					// An asset bundle is a folder (AssetBundle.cs), which has no bytes of its own.
					if (!Directory.Exists(new Uri(url).LocalPath))
						_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
					return;
				}
				using (var response = pForm == null ? await sClient.GetAsync(url) : await sClient.PostAsync(url, new FormUrlEncodedContent(new KeyValuePair<string, string>[0])))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}
	}

	/// <summary>A form with no fields: nothing here adds one.</summary>
	public sealed class WWWForm
	{
	}
}
