// Stand-in for Unity's WWW (Unity 4): a real HTTP request through HttpClient, started at construction, awaited by coroutines.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Starts the request at construction on a thread-pool task through one shared HttpClient with
	/// proxies off, and keeps a coroutine waiting until it ends. A static count of unfinished
	/// requests backs pendingCount and WaitForPending. A non-success status sets error to the code
	/// and reason phrase while bytes keeps the body, and Dispose cancels the request, giving error
	/// "Aborted".
	/// </summary>
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false });
		static int running;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		string failure;
		byte[] body;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			Interlocked.Increment(ref running);
			Task.Run(() => Send(postData));
		}

		public static int pendingCount
		{
			get { return Volatile.Read(ref running); }
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return done; }
		}

		public string error
		{
			get { return done ? failure : null; }
		}

		public byte[] bytes
		{
			get { return done && body != null ? body : new byte[0]; }
		}

		public string text
		{
			get
			{
				byte[] data = bytes;
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		internal override bool KeepWaiting
		{
			get { return !done; }
		}

		public static bool WaitForPending(int millisecondsTimeout)
		{
			return SpinWait.SpinUntil(() => Volatile.Read(ref running) == 0, millisecondsTimeout);
		}

		public void Dispose()
		{
			cancel.Cancel();
		}

		async Task Send(byte[] postData)
		{
			HttpRequestMessage request = null;
			try
			{
				request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
					if (!response.IsSuccessStatusCode)
					{
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				failure = e is OperationCanceledException && cancel.IsCancellationRequested ? "Aborted" : e.GetBaseException().Message;
				if (string.IsNullOrEmpty(failure))
				{
					failure = e.GetType().Name;
				}
			}
			finally
			{
				if (request != null)
				{
					request.Dispose();
				}
				done = true;
				Interlocked.Decrement(ref running);
			}
		}
	}
}
