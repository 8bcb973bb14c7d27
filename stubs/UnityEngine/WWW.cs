// Stand-in for UnityEngine's WWW (Unity can't be had here): a real HTTP GET run in the background.
using System;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		// A short timeout, so an unreachable host fails within seconds instead of Unity's minutes.
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		volatile bool done;
		string body = "", failure;

		public WWW(string url)
		{
			try
			{
				client.GetStringAsync(url).ContinueWith(t =>
				{
					if (t.IsCompletedSuccessfully)
						body = t.Result;
					else
						failure = t.IsCanceled ? "Request timeout" : t.Exception.GetBaseException().Message;
					done = true;
				});
			}
			catch (Exception e)
			{
				// A malformed URL fails at once; Unity reports it through error too.
				failure = e.Message;
				done = true;
			}
		}

		public string error { get { return done ? failure : null; } }
		public string text { get { return done ? body : ""; } }
		public override bool keepWaiting { get { return !done; } }
	}
}
