using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>
	/// Result container to communicate with Facebook API.
	/// </summary>
	public interface IResult
	{
		/// <summary>
		/// Gets the error if any, null otherwise.
		/// </summary>
		/// <value>The error, null if no error occured.</value>
		string Error
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether the response was cancelled by the user.
		/// </summary>
		/// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
		bool Cancelled
		{
			get;
		}

		/// <summary>
		/// Gets the raw json result.
		/// </summary>
		/// <value>The raw result.</value>
		string RawResult
		{
			get;
		}

		/// <summary>
		/// Gets a dictionary of contents contained within the result.
		/// </summary>
		/// <value>The result dictionary.</value>
		IDictionary<string, object> ResultDictionary
		{
			get;
		}
	}

	/// <summary>
	/// Adds ResultList for responses whose body is a list rather than a dictionary.
	/// </summary>
	public interface IGraphResult : IResult
	{
		IList<object> ResultList
		{
			get;
		}
	}

	/// <summary>
	/// Internal, so CallbackId is only visible inside this assembly.
	/// </summary>
	internal interface IInternalResult : IResult
	{
		string CallbackId
		{
			get;
		}
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken
		{
			get;
		}
	}

	public interface IShareResult : IResult
	{
		string PostId
		{
			get;
		}
	}

	public interface IGroupCreateResult : IResult
	{
		string GroupId
		{
			get;
		}
	}

	public interface IAppRequestResult : IResult
	{
		string RequestID
		{
			get;
		}

		/// <summary>
		/// Typed as IEnumerable, so callers should not assume indexing or a known count.
		/// </summary>
		IEnumerable<string> To
		{
			get;
		}
	}

	public interface IAppLinkResult : IResult
	{
		string Url
		{
			get;
		}

		string TargetUrl
		{
			get;
		}

		string Ref
		{
			get;
		}

		IDictionary<string, object> Extras
		{
			get;
		}
	}
}
