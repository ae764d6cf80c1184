/*
 * Registration payload posted to GAME_API_HOST + "/register". The lowercase property names become
 * the JSON keys as written.
 */
using Newtonsoft.Json;

namespace Sellatix.Communication.Services.Register
{
	public class RegisterRequest : BaseRequest
	{
		/// <summary>
		/// JsonIgnore keeps routing data out of the serialized body.
		/// </summary>
		[JsonIgnore]
		public override string Endpoint{ 
			get {
				return BaseRequest.GAME_API_HOST + "/register";
			}
		}
		[JsonIgnore]
		public override string Method {
			get {
				return "POST";
			}
		}
		public string name {
			get;set;
		}
		public string firstname {
			get;set;
		}
		public string lastname {
			get;set;
		}
		public string email {
			get;set;
		}
		public string cellular {
			get;set;
		}
		public string username {
			get;set;
		}
		public string password {
			get;set;
		}
		public string password_confirmation {
			get;set;
		}
		public string AppType {
			get;set;
		} = Config.AppType;
		/// <summary>
		/// There is no session yet, so Key is derived from an empty token.
		/// </summary>
		public RegisterRequest() : base("")
		{
			            
		}
	}
}
