// Stand-in for the Unity engine's UnityWebRequest, which is not rebuilt here: real HTTP through
// HttpClient, with only the members that CyneNix.cs calls.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; } = "";
	}

	public class UnityWebRequestAsyncOperation
	{
		internal Task task;

		public bool isDone
		{
			get { return task.IsCompleted; }
		}
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly HttpRequestMessage request;

		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public string error { get; private set; }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();

		UnityWebRequest(HttpMethod method, string url, HttpContent content)
		{
			request = new HttpRequestMessage(method, Target(url)) { Content = content };
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			return new UnityWebRequest(HttpMethod.Post, uri, new FormUrlEncodedContent(formData.fields));
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(HttpMethod.Get, uri, null);
		}

		/// <summary>
		/// ANALYTICS_SERVER, the stand-in's setting (by default http://127.0.0.1:5080), takes the
		/// place of the scheme and host of every URL and keeps its path, so that no run reaches the
		/// host that the code names.
		/// </summary>
		static Uri Target(string url)
		{
			string server = Environment.GetEnvironmentVariable("ANALYTICS_SERVER") ?? "http://127.0.0.1:5080";
			return new Uri(new Uri(server), new Uri(url).PathAndQuery);
		}

		public void Dispose()
		{
			request.Dispose();
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			return new UnityWebRequestAsyncOperation { task = Send() };
		}

		async Task Send()
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					downloadHandler.text = await response.Content.ReadAsStringAsync();
					if ((int)response.StatusCode >= 400)
					{
						isHttpError = true;
						error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
			{
				isNetworkError = true;
				error = e.Message;
			}
		}
	}
}
