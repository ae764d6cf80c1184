/*
 * Request and response shapes for the standings calls. Each request class inherits POST, PlayerId,
 * SiteId, AppType and Take/Skip paging from BasicGameRequest, and builds its Endpoint by appending
 * a fixed path to GAME_API_HOST, with fields such as StandingId or Fantabetting added alongside.
 * Each response wraps an array of a nested DataDefinition in BasicGameResponse, which also carries
 * RecordsCount and Error. The player history response reuses the list and detail definitions, so
 * changing those shapes also changes how history entries are read. The detail definition adds
 * computed properties over the deserialized fields.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Standings
{
	public class GetPlayerHistoryRequest : BasicGameRequest
	{
		public override string Endpoint{ 
			get {
				// The path casing here differs from the lowercase paths further down; each class
				// keeps its own path as written.
				return BaseRequest.GAME_API_HOST + "/Standings/GetPlayerHistory";
			}
		}

		public GetPlayerHistoryRequest (int PlayerId, string Token) : base(PlayerId, Token)
		{
		}
	}

	/// <summary>
	/// Each entry pairs a standing's summary with the player's detail row in it.
	/// </summary>
	public class GetPlayerHistoryResponse : BasicGameResponse<GetPlayerHistoryResponse.DataDefinition[]>
	{
		public class DataDefinition
		{
			/// <summary>
			/// Reusing these two nested types ties each history entry to whatever fields the list
			/// and detail responses declare.
			/// </summary>
			public GetListResponse.DataDefinition Standing { get; set; }
			public GetDetailResponse.DataDefinition StandingData { get; set; }
		}
	}

	public class GetPrizesResponse : BasicGameResponse<GetPrizesResponse.DataDefinition[]>
	{
		public class DataDefinition
		{
			/// <summary>
			/// Json.NET matches incoming keys to these names as they are spelled here, so renaming
			/// one stops its value from being filled.
			/// </summary>
			public int PoitionFrom { get; set; }
			public int PoitionTo { get; set; }
			public double MinScore { get; set; }
			public string Description { get; set; }
			public int Id { get; set; }
			public string Name { get; set; }
			public string Thumb { get; set; }
		}
	}

	public class GetPrizesRequest : BasicGameRequest
	{
		/// <summary>
		/// The PlayerId argument is never used: the base receives 0, so PlayerId stays 0 unless it
		/// is set afterwards.
		/// </summary>
		public GetPrizesRequest (int PlayerId, string Token, int StandingId) : base(0, Token)
		{
			this.StandingId = StandingId;
		}

		public override string Endpoint{ 
			get {
				return BaseRequest.GAME_API_HOST + "/Standings/GetPrizes";
			}
		}

		public int StandingId {
			get;
			set;
		}
	}

	public class GetDetailRequest : BasicGameRequest
	{
		public GetDetailRequest (int PlayerId, string Token, int StandingId) : base(PlayerId, Token)
		{
			this.StandingId = StandingId;
		}
		
		public override string Endpoint{ 
			get {
				return BaseRequest.GAME_API_HOST + "/standings/getdetail";
			}
		}		

		public int StandingId {
			get;
			set;
		}
	}

	public class GetListRequest : BasicGameRequest
	{
		public GetListRequest (int PlayerId, string Token) : base(PlayerId, Token)
		{
		}
		
		public override string Endpoint{ 
			get {
				return BaseRequest.GAME_API_HOST + "/standings/getlist";
			}
		}
		
		/// <summary>
		/// When null, the property is left out of the JSON entirely, not sent as null.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? Fantabetting {
			get;set;
		}
	}

	// response object
	public class GetDetailResponse : BasicGameResponse<GetDetailResponse.DataDefinition[]>
	{
		public class DataDefinition
		{
			/// <summary>
			/// SpecialListItem pairs one of these with a Count, and GetSpecialCount looks up
			/// entries by this Description.
			/// </summary>
			public class SpecialDefinition
			{
				public int Id { get; set; }
				public string Description { get; set; }
				public int ResultsOkFrom { get; set; }
				public int ResultsOkTo { get; set; }
				public bool Jolly { get; set; }
				public int ValueScale { get; set; }
			}

			public class SpecialListItem
			{
				public SpecialDefinition Special { get; set; }
				public int Count { get; set; }
			}

			public class Player2
			{
				public int Id { get; set; }
				public string NickName { get; set; }
				public string Avatar { get; set; }
			}

			public class PlayerData
			{
				public int Id { get; set; }
				public string NickName { get; set; }
				public string Avatar { get; set; }
			}

			public class PrizeData
			{
				public int Id { get; set; }
				public string Name { get; set; }
				public string Thumb { get; set; }
			}

			public class Previous
			{
				/// <summary>
				/// Player2 has the same fields as PlayerData but is a separate type, so the two
				/// cannot be assigned to each other.
				/// </summary>
				public Player2 Player { get; set; }
				public string Date { get; set; }
				public int Position { get; set; }
				public double Score { get; set; }
				/// <summary>
				/// Left untyped, so Json.NET fills it with a JToken or null.
				/// </summary>
				public object Prize { get; set; }
				public string ElementoClassifica_SumHave { get; set; }
				public string ElementoClassifica_SumGive { get; set; }
				public string ElementoClassifica_FB_Have { get; set; }
				public string ElementoClassifica_FB_Give { get; set; }
				public string ElementoClassifica_FBBanco_Have { get; set; }
				public string ElementoClassifica_FBBanco_Give { get; set; }
				public string ElementoClassifica_FB_Giocati { get; set; }
				public string ElementoClassifica_FB_Vinti { get; set; }
				public string ElementoClassifica_FBBanco_Giocati { get; set; }
				public string ElementoClassifica_FBBanco_Vinti { get; set; }
				/// <summary>
				/// Unlike the outer Specials, these entries stay untyped, so the count helpers
				/// below do not apply to them.
				/// </summary>
				public List<object> Specials { get; set; }
				/// <summary>
				/// Maps the JSON "Previous" object onto Prev, because the class Previous is already
				/// in scope.
				/// </summary>
				[JsonProperty ("Previous")]
				public object Prev { get; set; }

			}

			public PlayerData Player { get; set; }
			public string Date { get; set; }
			public int Position { get; set; }
			public double Score { get; set; }
			public PrizeData Prize { get; set; }
			public List<SpecialListItem> Specials { get; set; }
			public string ElementoClassifica_SumHave { get; set; }
			public string ElementoClassifica_SumGive { get; set; }
			public string ElementoClassifica_FB_Have { get; set; }
			public string ElementoClassifica_FB_Give { get; set; }
			public string ElementoClassifica_FBBanco_Have { get; set; }
			public string ElementoClassifica_FBBanco_Give { get; set; }
			public string ElementoClassifica_FB_Giocati { get; set; }
			public string ElementoClassifica_FB_Vinti { get; set; }
			public string ElementoClassifica_FBBanco_Giocati { get; set; }
			public string ElementoClassifica_FBBanco_Vinti { get; set; }
			/// <summary>
			/// Because IsFantabetting is the negation of this value, a row whose JSON lacks this
			/// key keeps false here and reports IsFantabetting as true.
			/// </summary>
			public bool IsSellaTix {
				get;
				set;
			}
			/// <summary>
			/// Derived only from IsSellaTix, and never read from JSON.
			/// </summary>
			public bool IsFantabetting {
				get {
					return !IsSellaTix;
				}
			}
			/// <summary>
			/// The typed Previous row has its own Prev left as a plain object, so only one level of
			/// previous data is typed.
			/// </summary>
			[JsonProperty ("Previous")]
			public Previous Prev { get; set; }

			/// <summary>
			/// Returns an empty string, never null, when there is no prize.
			/// </summary>
			public string PrizeUrl {
				get {
					if (Prize == null) {
						return "";
					}
					// When a prize is present, its Thumb is returned as is, and that can itself be
					// null.
					return Prize.Thumb;
				}
			}

			/// <summary>
			/// Each of these counts looks up one Specials entry by its exact, case-sensitive
			/// Description.
			/// </summary>
			public int Scudetti {
				get {
					// Example: Specials holding one entry with Description "Coppa" and Count 2
					// gives Coppe 2 and Scudetti 0, and an entry described as "scudetto" would not
					// match.
					return GetSpecialCount ("Scudetto");
				}
			}
			public int Coppe {
				get {
					return GetSpecialCount ("Coppa");
				}
			}
			public int Medaglie {
				get {
					return GetSpecialCount ("Medaglia");
				}
			}
			public int Stelle {
				get {
					return GetSpecialCount ("Stella");
				}
			}

			public string RowColor {
				get;set;
			}

			/// <summary>
			/// Returns the Count of the first matching entry, skipping entries without a Special.
			/// Returns 0 when nothing matches.
			/// </summary>
			int GetSpecialCount (string Description)
			{
				// A null Specials list is treated as empty, so the count is 0 rather than an
				// exception.
				foreach (var s in Specials ?? new List<SpecialListItem> ()) {
					if (s.Special != null) {
						// If several entries share a Description, only the first one's Count is
						// returned and the rest are ignored.
						if (s.Special.Description == Description) {
							return s.Count;
						}
					}
				}

				return 0;
			}
		}
	}
	public class GetListResponse : BasicGameResponse<GetListResponse.DataDefinition[]>
	{
		public class DataDefinition
		{
			public int Id { get; set; }
			public string Name { get; set; }
			/// <summary>
			/// If a date key is missing, these value-type fields keep DateTime.MinValue rather than
			/// becoming null.
			/// </summary>
			public DateTime ValidFromDate { get; set; }
			public DateTime ValidToDate { get; set; }
			public DateTime DateUpdate { get; set; }
		}
	}
}
