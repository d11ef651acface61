// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): real HTTP through System.Net.Http.HttpClient, sent off the main thread.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		public enum Result
		{
			InProgress,
			Success,
			ConnectionError,
			ProtocolError,
			DataProcessingError
		}

		static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
		{
			AllowAutoRedirect = true,
			MaxAutomaticRedirections = 32,
			UseCookies = false,
			AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
		})
		{
			Timeout = Timeout.InfiniteTimeSpan
		};

		readonly List<KeyValuePair<string, string>> m_Headers = new List<KeyValuePair<string, string>>();

		UnityWebRequestAsyncOperation m_Operation;

		CancellationTokenSource m_Cancel;

		volatile bool m_Aborted;

		volatile bool m_Finished;

		Result m_Result = Result.InProgress;

		string m_Error;

		long m_ResponseCode = -1;

		internal string m_ReasonPhrase;

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public string url { get; set; }

		public string method { get; set; }

		/// <summary>Seconds before the request is given up; 0 means no limit.</summary>
		public int timeout { get; set; }

		public UploadHandler uploadHandler { get; set; }

		public DownloadHandler downloadHandler { get; set; }

		public Result result => m_Finished ? m_Result : Result.InProgress;

		public bool isNetworkError => result == Result.ConnectionError;

		public bool isHttpError => result == Result.ProtocolError;

		public string error => m_Finished ? m_Error : null;

		public long responseCode => m_Finished ? m_ResponseCode : -1;

		Task m_Task;

		/// <summary>
		/// Asked from the player loop: it waits for the response (up to half a minute), so a
		/// request takes one frame of game time however long the machine takes to answer, and
		/// runs repeat.
		/// </summary>
		internal bool Finished
		{
			get
			{
				m_Task?.Wait(TimeSpan.FromSeconds(30));
				return m_Finished;
			}
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, "GET")
			{
				downloadHandler = new DownloadHandlerBuffer()
			};
		}

		/// <summary>A form POST: the text is URL-encoded and sent as application/x-www-form-urlencoded.</summary>
		public static UnityWebRequest Post(string uri, string postData)
		{
			UnityWebRequest request = new UnityWebRequest(uri, "POST")
			{
				downloadHandler = new DownloadHandlerBuffer()
			};
			if (!string.IsNullOrEmpty(postData))
			{
				request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(WWW.UrlEncode(postData)))
				{
					contentType = "application/x-www-form-urlencoded"
				};
			}
			return request;
		}

		/// <summary>Sets a request header, replacing one of the same name (names are case-insensitive).</summary>
		public void SetRequestHeader(string name, string value)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("Cannot set a request header with a null or empty name");
			}
			if (value == null)
			{
				throw new ArgumentException("Cannot set a request header with a null value");
			}
			if (m_Operation != null)
			{
				throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
			}
			m_Headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
			m_Headers.Add(new KeyValuePair<string, string>(name, value));
		}

		[Obsolete("Use SendWebRequest.")]
		public UnityWebRequestAsyncOperation Send()
		{
			return SendWebRequest();
		}

		/// <summary>Starts the request on a worker thread; the operation is done once the response or the error has arrived.</summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (m_Operation != null)
			{
				throw new InvalidOperationException("UnityWebRequest has already been sent; it cannot be sent again");
			}
			m_Operation = new UnityWebRequestAsyncOperation(this);
			m_Cancel = new CancellationTokenSource();
			if (timeout > 0)
			{
				m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
			}
			string requestUrl = url;
			string requestMethod = string.IsNullOrEmpty(method) ? "GET" : method;
			byte[] body = uploadHandler?.data;
			string bodyType = uploadHandler?.contentType;
			List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>(m_Headers);
			DownloadHandler download = downloadHandler;
			CancellationToken token = m_Cancel.Token;
			m_Task = Task.Run(() => Run(requestUrl, requestMethod, body, bodyType, headers, download, token));
			return m_Operation;
		}

		async Task Run(string requestUrl, string requestMethod, byte[] body, string bodyType, List<KeyValuePair<string, string>> headers, DownloadHandler download, CancellationToken token)
		{
			try
			{
				if (!Uri.TryCreate(requestUrl, UriKind.Absolute, out Uri uri))
				{
					Fail("Malformed URL");
					return;
				}
				if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
				{
					Fail("Unsupported Protocol");
					return;
				}
				using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(requestMethod), uri))
				{
					if (body != null)
					{
						message.Content = new ByteArrayContent(body);
						message.Content.Headers.TryAddWithoutValidation("Content-Type", string.IsNullOrEmpty(bodyType) ? "application/octet-stream" : bodyType);
					}
					foreach (KeyValuePair<string, string> header in headers)
					{
						if (message.Headers.TryAddWithoutValidation(header.Key, header.Value))
						{
							continue;
						}
						if (message.Content == null)
						{
							message.Content = new ByteArrayContent(Array.Empty<byte>());
						}
						message.Content.Headers.Remove(header.Key);
						message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
					using (HttpResponseMessage response = await s_Client.SendAsync(message, HttpCompletionOption.ResponseContentRead, token).ConfigureAwait(false))
					{
						byte[] data = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
						download?.Receive(data);
						m_ResponseCode = (long)response.StatusCode;
						m_ReasonPhrase = response.ReasonPhrase;
						if (m_ResponseCode >= 400)
						{
							m_Result = Result.ProtocolError;
							m_Error = "HTTP/" + response.Version.ToString(2) + " " + m_ResponseCode + " " + m_ReasonPhrase;
						}
						else
						{
							m_Result = Result.Success;
						}
						m_Finished = true;
					}
				}
			}
			catch (OperationCanceledException)
			{
				Fail(m_Aborted ? "Request aborted" : "Request timeout");
			}
			catch (HttpRequestException e)
			{
				Fail(ErrorText(e));
			}
			catch (Exception)
			{
				Fail("Unknown Error");
			}
		}

		static string ErrorText(HttpRequestException e)
		{
			switch (e.HttpRequestError)
			{
				case HttpRequestError.NameResolutionError:
					return "Cannot resolve destination host";
				case HttpRequestError.SecureConnectionError:
					return "Unable to complete SSL connection";
				case HttpRequestError.ConnectionError:
				case HttpRequestError.ProxyTunnelError:
					return "Cannot connect to destination host";
				case HttpRequestError.ResponseEnded:
				case HttpRequestError.InvalidResponse:
					return "Received no data in response";
				default:
					return e.InnerException is AuthenticationException ? "Unable to complete SSL connection" : "Cannot connect to destination host";
			}
		}

		void Fail(string message)
		{
			m_ResponseCode = 0;
			m_Error = message;
			m_Result = Result.ConnectionError;
			m_Finished = true;
		}

		/// <summary>Cancels a request in flight (it ends with "Request aborted") and releases it.</summary>
		public void Dispose()
		{
			// Unlike Unity, whose Dispose also disposes the download and upload handlers by
			// default, this stub leaves the handlers and their data readable afterwards, and on a
			// request that has already finished it does nothing.
			if (m_Cancel != null && !m_Finished)
			{
				m_Aborted = true;
				m_Cancel.Cancel();
			}
		}
	}
}
