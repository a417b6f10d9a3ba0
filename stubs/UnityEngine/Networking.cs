// Stand-in for the Unity engine (UnityEngine.Networking.UnityWebRequest, WWW): real HTTP through System.Net.Http, done at once inside Send(); "https://api.game.example/" is replaced by UnityWebRequest.apiBase (setting STEAMPUMPKINS_API) so the requests reach the game server stand-in. WWW reads a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public byte[] data = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public class UnityWebRequest
	{
		const string gameApi = "https://api.game.example/";
		public static string apiBase = Environment.GetEnvironmentVariable("STEAMPUMPKINS_API")
			?? "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("STEAMPUMPKINS_PORT") ?? "5080") + "/";
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		HttpRequestMessage message;
		public string url { get; private set; }
		public long responseCode { get; private set; }
		public ulong downloadedBytes { get { return (ulong)downloadHandler.data.Length; } }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();

		UnityWebRequest(HttpMethod _method, string _url)
		{
			url = _url.StartsWith(gameApi) ? apiBase + _url.Substring(gameApi.Length) : _url;
			message = new HttpRequestMessage(_method, url);
		}

		public static UnityWebRequest Get(string _url) { return new UnityWebRequest(HttpMethod.Get, _url); }

		public static UnityWebRequest Post(string _url, Dictionary<string, string> _form)
		{
			UnityWebRequest request = new UnityWebRequest(HttpMethod.Post, _url);
			request.message.Content = new FormUrlEncodedContent(_form);
			return request;
		}

		public void SetRequestHeader(string _name, string _value) { message.Headers.TryAddWithoutValidation(_name, _value); }

		// the request is done here; the caller's yield resumes it next frame. No connection: responseCode 0 and empty text.
		public object Send()
		{
			try
			{
				HttpResponseMessage response = client.Send(message);
				responseCode = (long)response.StatusCode;
				downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
			}
			catch (Exception) { responseCode = 0; }
			return null;
		}
	}
}

namespace UnityEngine
{
	public class WWW
	{
		public bool isDone { get { return true; } }
		public string text { get; private set; } = "";
		public int size { get; private set; }

		public WWW(string _url)
		{
			try
			{
				byte[] data = File.ReadAllBytes(_url);
				text = Encoding.UTF8.GetString(data).TrimStart((char)0xFEFF);
				size = data.Length;
			}
			catch (Exception) { }
		}
	}
}
