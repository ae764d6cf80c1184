/*
 * Models the add-to-group reply: DataResponseDefinition holds the user and group ids, and Error is
 * checked by HasError before ListErrors flattens it into key and message pairs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Groups
{
    public class AddToGroupResponse : BasicGameResponse<AddToGroupResponse.DataResponseDefinition>
    {
        public object Error { get; set; }

        public bool HasError()
        {
            if (Error == null)
                return false;

            return Error.ToString().TrimStart().StartsWith("{");
        }

        public IEnumerable<KeyValuePair<string, string>> ListErrors()
        {
            var jObject = this.Error as JObject;
            foreach (var item in jObject)
            {
                // Keeps only the first entry of each value, so {"name":["required","too short"]}
                // yields (name, required); Error must be a JObject, checked only when enumeration
                // starts.
                yield return new KeyValuePair<string, string>(item.Key, item.Value.First.ToString());
            }
        }

        public class DataResponseDefinition
        {
            public int UserId { get; set; }
            public int GroupId { get; set; }
        }
    }
}
