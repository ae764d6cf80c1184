/*
 * Models the member-search reply as a standalone class: DataResponse carries count, sort, a search
 * string and the matching users, each nesting a profile. Error is untyped and is read through
 * HasError and ListErrors.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Members
{
    public class SearchMemberResponse
    {
        public bool HasError()
        {
            if (Error == null)
                return false;

            // Only an Error whose text opens with '{' after whitespace counts, so null, string or
            // array errors give false.
            return Error.ToString().TrimStart().StartsWith("{");
        }

        public IEnumerable<KeyValuePair<string, string>> ListErrors()
        {
            var jObject = this.Error as JObject;
            foreach (var item in jObject)
            {
                // Takes just the first child of each value, e.g. {"email":["taken","invalid"]}
                // yields (email, taken); Error must be a JObject, checked only when iteration
                // starts.
                yield return new KeyValuePair<string, string>(item.Key, item.Value.First.ToString());
            }
        }

        public DataResponseDefinition DataResponse { get; set; }
        public object Error { get; set; }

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
            /// Typed string here, unlike the object-typed avatar in the group-detail profile, so
            /// only a string or null binds.
            /// </summary>
            public string avatar { get; set; }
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
            public int count { get; set; }
            public string sort { get; set; }
            public string search { get; set; }
            public List<User> users { get; set; }
        }
    }
}
