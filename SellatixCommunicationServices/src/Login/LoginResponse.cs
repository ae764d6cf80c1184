/*
 * Models the login reply outside the generic game response, carrying the PlayerId and an untyped
 * Error that HasError and ListErrors read.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Login
{
    public class LoginResponse
    {
        public int PlayerId { get; set; }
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
                // Only each value's first child is kept; a null or non-object Error throws once
                // enumeration starts.
                yield return new KeyValuePair<string, string>(item.Key, item.Value.First.ToString());
            }
        }
    }
}
