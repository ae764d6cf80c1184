/*
 * Models the profile-update reply: DataResponse holds the updated profile fields plus a nested
 * user account, and the untyped Error is tested by HasError and converted by GetError.
 */
using Sellatix.Communication.Services.Login;
using Newtonsoft.Json;
using System;

namespace Sellatix.Communication.Services.Profile
{
    public class UpdateProfileResponse
    {
        public bool HasError() {
            if (Error == null)
                return false;

            // Null means no error; otherwise only text opening with '{' after leading whitespace
            // counts.
            return Error.ToString().TrimStart().StartsWith("{");
        }

        public Error GetError()
        {
            // Re-reads Error's JSON text as the Login Error type; call after HasError() is true,
            // as a null Error throws on ToString.
            return JsonConvert.DeserializeObject<Error>(Error.ToString());
        }

        public object Error { get; set; }

        public class User
        {
            public int id { get; set; }
            public string name { get; set; }
            public string username { get; set; }
            public string email { get; set; }
            /// <summary>
            /// referrer_id and referral_code are object-typed, so they bind from null, a number or
            /// a string alike.
            /// </summary>
            public object referrer_id { get; set; }
            public object referral_code { get; set; }
            public int login_count { get; set; }
            public string last_login_at { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
        }

        public class DataResponseDefinition
        {
            public int id { get; set; }
            public int user_id { get; set; }
            public string firstname { get; set; }
            public string lastname { get; set; }
            public string about { get; set; }
            public string gender { get; set; }
            public string birth_date { get; set; }
            public string fiscal_code { get; set; }
            public string cellular { get; set; }
            public int cell_coupon { get; set; }
            public string avatar { get; set; }
            public int fanta_id { get; set; }
            public string fanta_level { get; set; }
            public string cover { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
            public User user { get; set; }
            /// <summary>
            /// username and name also appear on the nested user; both copies bind independently
            /// from their own keys.
            /// </summary>
            public string username { get; set; }
            public string name { get; set; }
        }

        public DataResponseDefinition DataResponse { get; set; }
    }
}
