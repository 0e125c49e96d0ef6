/*
 * Tests of the framework's timed callbacks and HTTP requests. The timing tests drive frames by
 * hand with Engine.Step. The HTTP tests open a local HttpListener on a free port, make the request
 * through uFuga, and step frames until the callback hands back the WWW answer or ten seconds pass.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using EVDAFEN;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FrameworkServicesTests
{
	public FrameworkServicesTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void ADelayFiresOnceItsRealTimeHasPassed()
	{
		// At half time scale, four 0.25 steps are 1 s of real time but only 0.5 s of scaled time.
		// Firing on the fourth step and not the third shows the delay counts real time.
		Time.timeScale = 0.5f;
		bool fired = false;
		uFuga.Instance.Delay(1f, () => fired = true);
		for (int i = 0; i < 3; i++)
			Engine.Step(0.25f);
		Assert.False(fired);

		Engine.Step(0.25f);
		Assert.True(fired);
	}

	[Fact]
	public void ADelayToTheNextFrameFiresWithinTheNextFrame()
	{
		bool fired = false;
		uFuga.Instance.DelayToNextFrame(() => fired = true);
		Assert.False(fired);

		Engine.Step(0.02f);
		Assert.True(fired);
	}

	[Fact]
	public void AnHttpGetAndAFormPostReachTheServer()
	{
		// The listener echoes the method, a space and the body; a GET and an empty form carry no
		// body, hence the trailing space alone.
		Assert.Equal("GET ", Request(null));
		Assert.Equal("POST ", Request(new WWWForm()));
	}

	[Fact]
	public void ARequestNobodyAnswersFailsWithAnError()
	{
		// FreeUrl releases its port before returning, so nothing listens there and the connection
		// fails.
		string url = FreeUrl();
		bool? ok = null;
		WWW answer = null;
		WWWUtility.OpenURL(url, (pOk, pWWW) => { ok = pOk; answer = pWWW; });
		StepUntil(() => ok != null);
		Assert.False(ok);
		Assert.False(string.IsNullOrEmpty(answer.error));
	}

	/// <summary>Runs one request through uFugaBehavior.HTTPRequest against a listener that echoes the method and body.</summary>
	private static string Request(WWWForm pForm)
	{
		string url = FreeUrl();
		using (var listener = new HttpListener())
		{
			listener.Prefixes.Add(url);
			listener.Start();
			listener.GetContextAsync().ContinueWith(t =>
			{
				var body = t.Result.Request.HttpMethod + " " + new StreamReader(t.Result.Request.InputStream).ReadToEnd();
				var bytes = Encoding.UTF8.GetBytes(body);
				t.Result.Response.OutputStream.Write(bytes, 0, bytes.Length);
				t.Result.Response.Close();
			});
			WWW answer = null;
			if (pForm == null)
				uFuga.Instance.HTTPRequest(url + "settings", w => answer = w);
			else
				uFuga.Instance.HTTPRequest(url + "settings", pForm, w => answer = w);
			// If no answer comes within ten seconds, answer stays null and the NotNull check fails
			// instead of hanging.
			StepUntil(() => answer != null);
			Assert.NotNull(answer);
			Assert.Null(answer.error);
			return answer.text;
		}
	}

	private static string FreeUrl()
	{
		// Port 0 lets the system pick a free port; it is read and then released so the caller can
		// listen on it.
		var port = new TcpListener(IPAddress.Loopback, 0);
		port.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
		port.Stop();
		return url;
	}

	/// <summary>Steps frames until the condition holds, for at most ten seconds of real time.</summary>
	private static void StepUntil(System.Func<bool> pDone)
	{
		var clock = Stopwatch.StartNew();
		while (!pDone() && clock.ElapsedMilliseconds < 10000)
		{
			Engine.Step(0.02f);
			System.Threading.Thread.Sleep(1);
		}
	}
}
