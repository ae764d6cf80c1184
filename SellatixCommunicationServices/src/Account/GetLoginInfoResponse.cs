/*
 * Typed reply for login info, with DataDefinition as the payload type given to BasicGameResponse,
 * holding nickname, avatar, balance and a registration record.
 */
using System;

namespace Sellatix.Communication.Services.Account
{
    public class GetLoginInfoResponse : BasicGameResponse<GetLoginInfoResponse.DataDefinition>
    {
        public class DataDefinition
        {
            public String Nickname { get; set; }
            public String Avatar { get; set; }
            public Double Balance { get; set; }
            public Registered Registered { get; set; }
        }

        /// <summary>
        /// Keeps the registration date as a string beside a separate timezone name and numeric
        /// type, so callers must combine and parse them themselves.
        /// </summary>
        public class Registered
        {
            public String date { get; set; }
            public Int32 timezone_type { get; set; }
            public String timezone { get; set; }
        }
    }
}
