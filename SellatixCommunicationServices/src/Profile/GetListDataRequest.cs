/*
 * Builds the getlistdata request for one played entry by adding the entry id, a slug and a type to
 * the player id and token held by BasicGameRequest.
 */
using System;

namespace Sellatix.Communication.Services.Profile
{
    public class GetListDataRequest : BasicGameRequest
    {
        public string SellatixId;

        public override string Endpoint
        {
            get { return "https://game.example/api/profile/getlistdata"; }
        }

        public string Slug = "played-lists";
        public string Type = "Schedina";

        /// <summary>
        /// The constructor always overwrites the Slug and Type initializers, even when the
        /// arguments are null.
        /// </summary>
        public GetListDataRequest(int PlayerId, string Token, string Id, string Slug, string Type)
            : base(PlayerId, Token)
        {
            SellatixId = Id;
            this.Type = Type;
            this.Slug = Slug;
        }
    }
}
