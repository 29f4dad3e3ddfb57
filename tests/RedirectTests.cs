/*
 * Checks RedirectCheck, which fetches a config over HTTP and, when the answer holds redirect=true,
 * shows the redirect panel and removes the jump button and the joystick. Each case starts a
 * one-shot TCP server on a free loopback port and points HTTP_PROXY at it so the request reaches
 * that server. It then loads a small scene and steps frames until the panel shows or the wait runs
 * out.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RedirectTests
	{
		/// <summary>
		/// The request line that the server read, or null when no request arrived. Fetch sets it
		/// and the tests assert on it.
		/// </summary>
		static string asked;

		// A local HTTP proxy answering every request with status and body; null status: a refused port.
		static GameObject Fetch(int? status, string body = "")
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			// Port 0 lets the system pick a free port. For a null status, the listener is stopped
			// at once, so nothing is listening on that port.
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			asked = null;
			if (status == null) l.Stop();
			var server = status == null ? Task.Delay(300) : Task.Run(() =>
			{
				using var c = l.AcceptTcpClient();
				var s = c.GetStream();
				var r = new StreamReader(s);
				asked = r.ReadLine();
				// Skips the remaining request headers up to the blank line before answering.
				while (r.ReadLine() != "") { }
				s.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status} X\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}"));
				l.Stop();
			});
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
			Host.Reset();
			GameObject panel = null;
			Host.RegisterScene("Redirect", () =>
			{
				Scenes.GameLevel();
				panel = Scenes.Make("RedirectPanel");
				Scenes.Make<RedirectCheck>("Redirect").RedirectPanel = panel;
			});
			Host.LoadScene("Redirect");
			Host.Frame();
			// Frames go on until the panel shows, or until half a second after the answer was sent.
			var until = DateTime.Now.AddSeconds(20);
			// after grows by one per frame only once server.IsCompleted is true, so 50 such frames
			// at 10 ms each form the wait. The 20 s cap ends the loop if the server never
			// finishes.
			for (int after = 0; !panel.activeSelf && after < 50 && DateTime.Now < until; after += server.IsCompleted ? 1 : 0)
			{
				Host.Frame();
				Thread.Sleep(10);
			}
			// Cleared so that later tests do not go through this port.
			Environment.SetEnvironmentVariable("HTTP_PROXY", null);
			return panel;
		}

		static void Hidden(GameObject panel)
		{
			Assert.False(panel.activeSelf);
			Assert.NotNull(GameObject.Find("JumpButton"));
			Assert.NotNull(GameObject.Find("Move_Turn_Joystick"));
		}

		[Fact]
		public void RedirectTrueShowsPanelAndRemovesControls()
		{
			Host.Reset();
			Assert.True(Fetch(200, "x\nredirect=true\n").activeSelf);
			Assert.Equal("GET http://www.config-host.example/apps/dogsim/config.txt HTTP/1.1", asked);
			Assert.Null(GameObject.Find("JumpButton"));
			Assert.Null(GameObject.Find("Move_Turn_Joystick"));
		}

		[Fact]
		public void OtherBodyOrFailedFetchKeepsPanelHidden()
		{
			Host.Reset();
			Hidden(Fetch(200, "redirect=false"));
			Assert.Contains(Host.Log, l => l.Contains("WWW Ok!: redirect=false"));
			// A 500 answer was still requested (asked is not null), yet the panel stays hidden.
			Hidden(Fetch(500, "redirect=true"));
			Assert.NotNull(asked);
			Hidden(Fetch(null));
		}
	}
}
