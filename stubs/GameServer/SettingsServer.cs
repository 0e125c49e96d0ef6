// Stands in for the game server that hands out the live settings document: serves one JSON file on
// 127.0.0.1 (System.Net.HttpListener) for any GET, until stopped.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class SettingsServer : IDisposable
	{
		private readonly HttpListener _listener = new HttpListener();
		private readonly string _file;
		private readonly Thread _thread;

		/// <summary>Serves pFile on 127.0.0.1 at pPort, or at a free port when it is 0.</summary>
		public SettingsServer(string pFile, int pPort = 0)
		{
			_file = pFile;
			if (pPort == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				pPort = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			URL = "http://127.0.0.1:" + pPort + "/";
			_listener.Prefixes.Add(URL);
			_listener.Start();
			_thread = new Thread(Serve) { IsBackground = true };
			_thread.Start();
		}

		/// <summary>The address the settings are served at.</summary>
		public string URL { get; private set; }

		private void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				// The file is read on every request, so a changed file is served as it is now.
				byte[] body = Encoding.UTF8.GetBytes(File.ReadAllText(_file));
				context.Response.ContentType = "application/json";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
