// Stand-in for the Facebook SDK for Unity's result types (Facebook.Unity): HttpMethod, IResult, ILoginResult, IGraphResult, ResultContainer, LoginResult.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	/// <summary>The raw JSON answer of a call and its parsed object.</summary>
	public class ResultContainer
	{
		public string RawResult { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }

		public ResultContainer(string result)
		{
			RawResult = result;
			ResultDictionary = MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
		}
	}

	/// <summary>Error comes from an "error" entry (its "message" when it is an object), Cancelled from "cancelled": true.</summary>
	public abstract class ResultBase : IResult
	{
		public string Error { get; private set; }
		public bool Cancelled { get; private set; }
		public string RawResult { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }

		protected ResultBase(ResultContainer container)
		{
			RawResult = container.RawResult;
			ResultDictionary = container.ResultDictionary;
			object value;
			if (ResultDictionary != null && ResultDictionary.TryGetValue("error", out value))
			{
				var error = value as Dictionary<string, object>;
				Error = error != null && error.ContainsKey("message") ? (string)error["message"] : System.Convert.ToString(value);
			}
			Cancelled = ResultDictionary != null && ResultDictionary.TryGetValue("cancelled", out value) && value is bool && (bool)value;
		}
	}

	public class LoginResult : ResultBase, ILoginResult
	{
		public LoginResult(ResultContainer container) : base(container)
		{
		}
	}

	public class GraphResult : ResultBase, IGraphResult
	{
		public Texture2D Texture { get; private set; }

		public GraphResult(ResultContainer container, Texture2D texture) : base(container)
		{
			Texture = texture;
		}
	}
}
