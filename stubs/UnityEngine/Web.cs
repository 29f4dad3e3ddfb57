// Stand-in for Unity's WWW (UnityEngine): a real HTTP GET through HttpClient, through the proxy named by HTTP_PROXY when set.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly Task<(byte[] body, string error)> request;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();

		public WWW(string url)
		{
			this.url = url;
			request = Task.Run(() => Get(url, cancel.Token));
		}

		public string url { get; }
		public bool isDone => request.IsCompleted;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? request.Result.error : null;
		public byte[] bytes => isDone ? request.Result.body : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		public string data => text;

		public void Dispose() => cancel.Cancel();

		static async Task<(byte[], string)> Get(string url, CancellationToken token)
		{
			// The proxy is read for each request, so a run can set HTTP_PROXY at any time.
			var proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
			var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
			if (handler.UseProxy)
			{
				handler.Proxy = new WebProxy(proxy, true);
			}
			using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) })
			{
				try
				{
					using (var response = await client.GetAsync(url, token))
					{
						var body = await response.Content.ReadAsByteArrayAsync(token);
						return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
					}
				}
				catch (Exception e)
				{
					return (new byte[0], e.Message);
				}
			}
		}
	}
}
