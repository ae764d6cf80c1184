/*
 * Sends requests to the game API and holds the login session. Each BaseRequest subclass supplies
 * its endpoint and HTTP method. Its constructor encrypts the token into Key, which is serialized
 * with the request's other public properties. Server.Execute picks GET, POST or DELETE from Method
 * and calls the lowercased endpoint. It then either deserializes the body into T or returns the
 * raw text. On any failure it reports the exception and returns null. Session keeps the token and
 * user id and can write itself to a stream and read itself back.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using RNCryptor;
using ModernHttpClient;
using Sellatix.Communication.Services.Account;
using Sellatix.Communication.Services.Standings;

namespace Sellatix.Communication
{
	public abstract class BaseRequest
	{
		public const string BASE_API_HOST = "https://game.example/api";
		public const string GAME_API_HOST = "https://game.example/api";
		public const string GAME_API30_HOST = "http://api30.game.example/api";

		private const string SECRET_KEY = "<SECRET_KEY>";
		private const string PASSWOD_KEY = "<PASSWORD_KEY>";

		[JsonIgnore]
		public abstract string Endpoint { get; }
		[JsonIgnore]
		public abstract string Method { get; }

		public string Key { get; set; }

		/// <summary>
		/// Key is built once: Token joined to SECRET_KEY with "|" and encrypted with RNCryptor
		/// under PASSWOD_KEY. Token itself is not stored.
		/// </summary>
		public BaseRequest (string Token)
		{
			var encryptor = new RNCryptor.Encryptor ();
			Key = encryptor.Encrypt (Token + "|" + SECRET_KEY, PASSWOD_KEY);
		}
	}

	public class Error
	{
		[JsonProperty ("ErrorCode")]
		public int Code { get; set; }

		[JsonProperty ("ErrorMessage")]
		public string Message { get; set; } = string.Empty;

		public Error ()
		{

		}
	}

	public class Server
	{
		public Session Session {
			get;
			private set;
		}

		public void SetSession (Session Session)
		{
			this.Session = Session;
		}

		HttpClient GetHttpClient ()
		{
			return new HttpClient (new NativeMessageHandler ());
		}

		/// <summary>
		/// A non-success status throws from EnsureSuccessStatusCode. The exception is reported and
		/// rethrown, so Execute's catch returns null.
		/// </summary>
		async Task<HttpResponseMessage> MakePOSTRequest(HttpClient Client, string Endpoint, HttpContent Content)
		{
			try {
				var response = await Client.PostAsync (Endpoint, Content);
				response.EnsureSuccessStatusCode ();
				return response;
			}catch (Exception ex) {
				ex.Report ();
				throw ex;
			}
		}

		async Task<HttpResponseMessage> MakeGETRequest(HttpClient Client, string Endpoint)
		{
			try {
				var response = await Client.GetAsync (Endpoint);
				response.EnsureSuccessStatusCode ();
				return response;
			}catch (Exception ex) {
				ex.Report ();
				throw ex;
			}
		}

		/// <summary>
		/// Unlike the GET and POST helpers, this one does not report failures itself; they still
		/// reach Execute's catch.
		/// </summary>
		async Task<HttpResponseMessage> MakeDELETERequest(HttpClient Client, string Endpoint)
		{
			var response = await Client.DeleteAsync (Endpoint);
			response.EnsureSuccessStatusCode ();
			return response;
		}

		static IsoDateTimeConverter DateTimeConverter = new IsoDateTimeConverter()
		{
			DateTimeFormat = "yyyy-MM-dd HH:mm:ss"
		};

		/// <summary>
		/// Returns null on any failure, including a bad status or JSON that cannot be read as T, so
		/// callers must check for null.
		/// </summary>
		public async Task<T> Execute<T>(BaseRequest Request) where T : class, new()
		{
			try
			{
				using (var client = GetHttpClient())
				{
					// The body is built for every method, but only POST sends it.
					string serialized = JsonConvert.SerializeObject(Request);
					var content = new StringContent (serialized, Encoding.UTF8, "application/json");
					HttpResponseMessage response = null;
					// Any other Method leaves response null; reading its Content then throws, and
					// the catch returns null.
					switch (Request.Method.ToUpper ())
					{
						case "GET":
							// The whole URL is lowercased, so "/Games/List?Id=A" is sent as
							// "/games/list?id=a".
							response = await MakeGETRequest (client, Request.Endpoint.ToLower ());
							break;
						case "POST":
							response = await MakePOSTRequest(client, Request.Endpoint.ToLower (), content);
							break;
						case "DELETE":
							response = await MakeDELETERequest (client, Request.Endpoint.ToLower ());
							break;
					}

					var result = await response.Content.ReadAsStringAsync();
					return JsonConvert.DeserializeObject<T>(result);
				}
			}catch (Exception ex) {
				ex.Report ();
				return null;
			}

		}
		/// <summary>
		/// Same flow as Execute&lt;T&gt;, but it returns the response text unparsed, or null on
		/// failure.
		/// </summary>
		public async Task<string> Execute(BaseRequest Request)
		{
			try {
				using (var client = GetHttpClient ()) {
					string serialized = JsonConvert.SerializeObject (Request);
					var content = new StringContent (serialized, Encoding.UTF8, "application/json");
					HttpResponseMessage response = null;
					switch (Request.Method.ToUpper ()) {
						case "GET":
							response = await MakeGETRequest (client, Request.Endpoint.ToLower ());
							break;
						case "POST":
							response = await MakePOSTRequest (client, Request.Endpoint.ToLower (), content);
							break;
						case "DELETE":
							response = await MakeDELETERequest (client, Request.Endpoint.ToLower ());
							break;
					}

					var result = await response.Content.ReadAsStringAsync ();
					return result;
				}
			} catch (Exception ex) {
				ex.Report ();
				return null;
			}

		}
	}

	public class Session
	{
		public string Token {
			get;
			set;
		}

		public int UserId {
			get;
			set;
		}

		/// <summary>
		/// Only the token is checked; UserId plays no part.
		/// </summary>
		public bool IsValid ()
		{
			return !string.IsNullOrEmpty(Token);
		}

		/// <summary>
		/// Writes Token as a length-prefixed string, then UserId as a 4-byte int; LoadFrom reads
		/// them back in this order. Disposing the writer also closes the stream, and a null Token
		/// makes Write throw.
		/// </summary>
		public void SaveTo (Stream stream)
		{
			using (var writer = new BinaryWriter (stream)) {
				writer.Write (Token);
				writer.Write (UserId);
			}
		}

		public void LoadFrom (Stream stream)
		{
			using (var reader = new BinaryReader (stream)) {
				Token = reader.ReadString ();
				UserId = reader.ReadInt32 ();
			}
		}

		/// <summary>
		/// A single shared mutable instance, so changing its properties affects every caller that
		/// uses it.
		/// </summary>
		public static Session Invalid = new Session (){ 
			Token = "",
			UserId = -1,				
		};

		/// <summary>
		/// SaveTo and LoadFrom do not include this value, so it is lost on a save and reload.
		/// </summary>
		public GetLoginInfoResponse.DataDefinition LoginInformation {
			get;
			set;
		}
	}
}
