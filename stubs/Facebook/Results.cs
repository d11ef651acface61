// Stand-in for the Facebook SDK's result types (Facebook.Unity): IResult and its kinds, FacebookDelegate, InitDelegate and HideUnityDelegate.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }

		IDictionary<string, object> ResultDictionary { get; }

		string RawResult { get; }

		bool Cancelled { get; }
	}

	public interface IPayResult : IResult
	{
		long ErrorCode { get; }
	}

	public interface IShareResult : IResult
	{
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	/// <summary>The answer of a call that needs a login: an error, nothing else.</summary>
	sealed class ErrorResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public string RawResult { get; private set; }

		public bool Cancelled => false;

		public AccessToken AccessToken => null;

		internal static ErrorResult Create(string error)
		{
			return new ErrorResult
			{
				Error = error,
				ResultDictionary = new Dictionary<string, object> { { "error", error } },
				RawResult = "{\"error\":\"" + error + "\"}"
			};
		}
	}

	/// <summary>The answer of a payment that did not happen: an error, no payment id.</summary>
	sealed class PayResult : IPayResult
	{
		const string NotAvailable = "Facebook payments are not available";

		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public string RawResult { get; private set; }

		public bool Cancelled { get; private set; }

		public long ErrorCode { get; private set; }

		internal static PayResult NotPaid()
		{
			return new PayResult
			{
				Error = NotAvailable,
				ResultDictionary = new Dictionary<string, object> { { "error", NotAvailable } },
				RawResult = "{\"error\":\"" + NotAvailable + "\"}",
				Cancelled = false,
				ErrorCode = 0
			};
		}
	}
}
