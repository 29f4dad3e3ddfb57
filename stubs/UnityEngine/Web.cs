// Stand-in for Unity's WWW (UnityEngine): a real HTTP GET through HttpClient, through the proxy named by HTTP_PROXY when set.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		readonly Task<(byte[] body, string error)> request;

		public WWW(string url)
		{
			request = Task.Run(() => Get(url));
		}

		public bool isDone => request.IsCompleted;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? request.Result.error : null;
		public byte[] bytes => isDone ? request.Result.body : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		public string data => text;

		static async Task<(byte[], string)> Get(string url)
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
					using (var response = await client.GetAsync(url))
					{
						var body = await response.Content.ReadAsByteArrayAsync();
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
