/*
 * Request and response shapes for the game API. BasicGameRequest fixes the HTTP method to POST and
 * adds player, site, app type and take/skip fields, which are serialized into the body along with
 * the encrypted Key. BasicUrlRequest lets one class reach any game endpoint from a path.
 * BasicGameResponse carries a deserialized result together with a record count and an error.
 */
using Newtonsoft.Json;

namespace Sellatix.Communication.Services
{
	public class BasicUrlRequest : BasicGameRequest
	{
		string _restOfUrl;
		public override string Endpoint{ 
			get { 
				// The path is appended as is, with no separator added, so "/games" gives
				// GAME_API_HOST + "/games".
				return BaseRequest.GAME_API_HOST + _restOfUrl; 
			}
		}

		public BasicUrlRequest (int PlayerId, string Token, string endpoint) : base(PlayerId, Token)
		{
			_restOfUrl = endpoint;
		}
	}

	public abstract class BasicGameRequest : BaseRequest
	{
		public override string Method {
			get {
				return "POST";
			}
		}
		
		public int PlayerId {
			get;
			set;
		}
		/// <summary>
		/// SiteId is get-only, so every request sends 1.
		/// </summary>
		public int SiteId {
			get;
		} = 1;

		public string AppType {
			get;
			set;
		} = Config.AppType;

		/// <summary>
		/// Take defaults to 15 and Skip to 0.
		/// </summary>
		public int Take {
			get;set;
		} = 15;
		public int Skip {
			get;
			set;
		}		
		
		public BasicGameRequest(int player_id, string Token) : base(Token)
		{
			this.PlayerId = player_id;
		}
	}

	public class BasicGameResponse<T>
	{
		public int RecordsCount { get; set; }

		public T DataResponse{ get; set;}

		public Error Error{ get; set; }
	}
}
