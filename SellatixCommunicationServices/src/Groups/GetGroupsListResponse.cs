/*
 * Models the reply listing groups: DataResponseDefinition carries count, sort and the groups, with
 * the same Error handling as the other group replies.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Groups
{
    public class GetGroupsListResponse : BasicGameResponse<GetGroupsListResponse.DataResponseDefinition>
    {
        public object Error { get; set; }

        public bool HasError()
        {
            if (Error == null)
                return false;

            // Returns false for a null Error and true only when its text, after leading
            // whitespace, opens with '{'.
            return Error.ToString().TrimStart().StartsWith("{");
        }

        public IEnumerable<KeyValuePair<string, string>> ListErrors()
        {
            var jObject = this.Error as JObject;
            foreach (var item in jObject)
            {
                // Yields one pair per error key with the first token of its value; the rest of
                // each value is dropped.
                yield return new KeyValuePair<string, string>(item.Key, item.Value.First.ToString());
            }
        }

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

        public class DataResponseDefinition
        {
            /// <summary>
            /// count is read as sent and is not recomputed from groups.
            /// </summary>
            public int count { get; set; }
            public string sort { get; set; }
            public List<Group> groups { get; set; }
        }
    }
}
