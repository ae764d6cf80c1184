/*
 * Describes an account statement payload: a current Balance plus a list of rows, each with a date,
 * a causal code and its description, free text, separate AmountHave and AmountGive figures and a
 * related coupon purchase id.
 */
using System;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Account
{
    public class StatementResponse : BasicGameResponse<StatementResponse.DataDefinition>
    {
        public class DataDefinition
        {
            public class RowDefinition
            {
                public class CausalDefinition
                {
                    public int Id { get; set; }
                    public String Description { get; set; }
                }
                public int Id { get; set; }
                /// <summary>
                /// Date and Causal are public fields, not properties, unlike the rest of the row.
                /// </summary>
                public DateTime Date;
                public CausalDefinition Causal;
                public String Description { get; set; }
                public double AmountHave { get; set; }
                public double AmountGive { get; set; }
                /// <summary>
                /// A plain int, so a row whose reply leaves this unset reads as 0, not null.
                /// </summary>
                public int CouponPurchasedId { get; set; }
            }
            public double Balance { get; set; }
            public List<RowDefinition> Rows { get; set; }
        }
    }
}
