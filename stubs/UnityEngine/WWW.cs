// Stand-in for UnityEngine (Unity 4.6): WWW, an HTTP(S) or file:// request run in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient _client = new HttpClient();
		private readonly Task _task;

		public WWW(string url) : this(url, null, null)
		{
		}

		/// A POST when postData is given; the headers are sent with the request.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			_task = Task.Run(() => Load(postData, headers));
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		/// Keys upper-cased like Unity; "STATUS" holds the status line, e.g. "HTTP/1.1 200 OK".
		public Dictionary<string, string> responseHeaders { get; private set; }

		public bool isDone
		{
			get { return _task.IsCompleted; }
		}

		public float progress
		{
			get { return isDone ? 1 : 0; }
		}

		private void Load(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile)
				{
					bytes = File.ReadAllBytes(uri.LocalPath);
					return;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
				{
					foreach (var header in headers)
					{
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(header.Key);
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
				}
				using (var response = _client.SendAsync(request).GetAwaiter().GetResult())
				{
					var status = (int)response.StatusCode + " " + response.ReasonPhrase;
					var received = new Dictionary<string, string>();
					received["STATUS"] = "HTTP/" + response.Version.Major + "." + response.Version.Minor + " " + status;
					foreach (var header in response.Headers.Concat(response.Content.Headers))
					{
						received[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					}
					bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					responseHeaders = received;
					if (!response.IsSuccessStatusCode)
					{
						error = status;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		/// Frees the download's buffer, as Unity frees its native one; bytes is null afterwards.
		public void Dispose()
		{
			bytes = null;
		}

		/// A clip named after the URL; its length is read from the Ogg Vorbis headers when it can be.
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			int channels = 0, frequency = 0;
			long samples = 0;
			var data = bytes ?? new byte[0];
			for (int i = 0; i + 16 < data.Length; i++)
			{
				if (frequency == 0 && data[i] == 1 && Encoding.ASCII.GetString(data, i + 1, 6) == "vorbis")
				{
					channels = data[i + 11];
					frequency = BitConverter.ToInt32(data, i + 12);
				}
				if (data[i] == 'O' && Encoding.ASCII.GetString(data, i, 4) == "OggS" && i + 14 <= data.Length)
				{
					samples = Math.Max(samples, BitConverter.ToInt64(data, i + 6));
				}
			}
			return AudioClip.Create(url, (int)samples, channels, frequency, threeD, stream);
		}
	}
}
