/*
 * Typed replies for the news list and the credit offers, each adding an untyped Error beside the
 * base payload. HasError checks whether Error holds a JSON object, and ListErrors then flattens
 * that object into key and first-value text pairs.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sellatix.Communication.Services.Content
{
    public class GetNewsResponse : BasicGameResponse<GetNewsResponse.DataResponseDefinition[]>
    {
        public object Error { get; set; }
        /// <summary>
        /// Returns true only when Error's text, after leading whitespace, starts with "{"; a null
        /// Error or a plain string such as "failed" gives false.
        /// </summary>
        public bool HasError()
        {
            if (Error == null)
                return false;

            return Error.ToString().TrimStart().StartsWith("{");
        }

        /// <summary>
        /// Call only after HasError is true: if Error is not a JObject, the as cast yields null and
        /// the foreach throws. For {"email":["required"]} it yields ("email","required").
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> ListErrors()
        {
            foreach (KeyValuePair<string, JToken> keyval in (Error as JObject))
                yield return new KeyValuePair<string, string>(keyval.Key, keyval.Value.First.ToString());
        }

        public class DataResponseDefinition
        {
            public string title { get; set; }
            public string content { get; set; }
            public string image { get; set; }
            public DateTime date { get; set; }
        }
    }

    public class GetCreditsResponse : BasicGameResponse<GetCreditsResponse.DataResponseDefinition>
    {
        public object Error { get; set; }

        /// <summary>
        /// Same object-detection rule as GetNewsResponse.HasError.
        /// </summary>
        public bool HasError()
        {
            if (Error == null)
                return false;

            return Error.ToString().TrimStart().StartsWith("{");
        }

        public IEnumerable<KeyValuePair<string, string>> ListErrors()
        {
            foreach (KeyValuePair<string, JToken> keyval in (Error as JObject))
                yield return new KeyValuePair<string, string>(keyval.Key, keyval.Value.First.ToString());
        }

        /// <summary>
        /// One credit offer: a credit amount with its description, used for both the inviting and
        /// the sharing offer below.
        /// </summary>
        public class CreditOffer
        {
            public double credit { get; set; }
            public string description { get; set; }
        }

        public class DataResponseDefinition
        {
            public CreditOffer inviting { get; set; }
            public CreditOffer sharing { get; set; }
        }
    }
}
