/*
 * Models the group-detail reply: DataResponseDefinition pairs the group record with its users,
 * each user nesting a profile, all bound by property name to the JSON keys. Error is tested by
 * HasError and then split by ListErrors into key and first-message pairs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Groups
{
    public class GetDetailResponse : BasicGameResponse<GetDetailResponse.DataResponseDefinition>
    {
        public object Error { get; set; }

        public bool HasError()
        {
            if (Error == null)
                return false;

            // A JObject's text starts with '{', so only an object-shaped Error counts; null, a
            // string or an array gives false.
            return Error.ToString().TrimStart().StartsWith("{");
        }

        public IEnumerable<KeyValuePair<string, string>> ListErrors()
        {
            var jObject = this.Error as JObject;
            foreach (var item in jObject)
            {
                // Enumeration is lazy: the JObject cast, and the exception from a null or
                // non-object Error, surface only when the caller iterates.
                yield return new KeyValuePair<string, string>(item.Key, item.Value.First.ToString());
            }
        }


        /// <summary>
        /// Nested here, so it is a separate type from the identically shaped Group in the
        /// groups-list reply.
        /// </summary>
        public class Group
        {
            public int id { get; set; }
            public int user_id { get; set; }
            public string name { get; set; }
            public string description { get; set; }
            public string image { get; set; }
            public int members { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
        }

        public class Profile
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
            /// <summary>
            /// Typed object, so avatar binds whether the reply sends null, a string or a nested
            /// object.
            /// </summary>
            public object avatar { get; set; }
            public int fanta_id { get; set; }
            public string fanta_level { get; set; }
            public string cover { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
        }

        public class User
        {
            public int id { get; set; }
            public string name { get; set; }
            public string username { get; set; }
            public string email { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
            public Profile profile { get; set; }
        }

        public class DataResponseDefinition
        {
            public Group group { get; set; }
            public List<User> users { get; set; }
        }
    }
}
