// Stand-in for Unity's WWW and WWWForm: a real HTTP request, made when the WWW is created.
// KOSHIEN_SERVER (for example http://127.0.0.1:8765) replaces the scheme and host of every URL;
// unset, every request ends with an error, as with no network.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string url { get; private set; }
		public string text { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string server = Environment.GetEnvironmentVariable("KOSHIEN_SERVER");
			if (string.IsNullOrEmpty(server)) {
				error = "Cannot resolve destination host";
				text = string.Empty;
				return;
			}
			Uri target = new Uri(new Uri(server), new Uri(url).PathAndQuery);
			try {
				HttpResponseMessage response = form == null
					? client.GetAsync(target).Result
					: client.PostAsync(target, new FormUrlEncodedContent(form.fields)).Result;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				text = Encoding.UTF8.GetString(bytes);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.GetBaseException().Message;
				text = string.Empty;
			}
		}

		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	/// <summary>Marks the namespace; the game names it but sends its requests through WWW.</summary>
	public static class UnityWebRequest { }
}
