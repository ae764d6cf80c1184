/*
 * Models follow-status replies on top of the generic game response; each type adds an untyped
 * Error that HasError tests for a JSON object before ErrorMessage reads from it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Sellatix.Communication.Services.Friends
{
    public class FollowResponse : BasicGameResponse<FollowResponse.DataResponseDefinition>
    {
        public object Error { get; set; }

        public bool HasError()
        {
            if (Error == null)
                return false;

            // True only when Error's text starts with '{' after leading whitespace, as a JObject's
            // does; a plain string Error gives false.
            return Error.ToString().TrimStart().StartsWith("{");
        }

        //{"DataResponse":{"followed":true},"Error":null}
        public class DataResponseDefinition
        {
            public bool followed { get; set; }
            public bool unfollowed { get; set; }
        }

        //{"Error":{"ErrorMessage":"Esistente"}}
        public string ErrorMessage()
        {
            // Call only after HasError() is true and the object has an ErrorMessage key; otherwise
            // a null reaches ToString and throws.
            return ((Error as JObject).GetValue("ErrorMessage")).ToString();
        }
    }


    public class IsFollowerRespose : BasicGameResponse<IsFollowerRespose.DataResponseDefinition>
    {
        public object Error { get; set; }

        public bool HasError()
        {
            if (Error == null)
                return false;

            return Error.ToString().TrimStart().StartsWith("{");
        }

        public class DataResponseDefinition
        {
            public int is_following { get; set; }
        }

        public string ErrorMessage()
        {
            return ((Error as JObject).GetValue("ErrorMessage")).ToString();
        }
    }

}
