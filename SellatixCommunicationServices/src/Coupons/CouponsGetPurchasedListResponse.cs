/*
 * Payload for the list of coupons a player has purchased. Each entry carries the coupon's
 * descriptive fields, the purchase date and amount, verification state, optional results and
 * score, and any specials.
 */
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Coupons
{
    public class CouponsGetPurchasedListResponse : BasicGameResponse<CouponsGetPurchasedListResponse.DataResponseDefinition[]>
    {
        /// <summary>
        /// Pairs a Special with a Count of how many times it applies to this purchase.
        /// </summary>
        public class Specials
        {
            public int Count { get; set; }
            public Special Special { get; set; }
        }

        /// <summary>
        /// A special defined over the range ResultsOkFrom to ResultsOkTo, with a Jolly flag and a
        /// ValueScale factor.
        /// </summary>
        public class Special
        {
            public int Id { get; set; }
            public string Description { get; set; }
            public int ResultsOkFrom { get; set; }
            public int ResultsOkTo { get; set; }
            public bool Jolly { get; set; }
            public double ValueScale { get; set; }
        }

        public class DataResponseDefinition
        {
            public int CouponPurchasedId { get; set; }
            public int CouponId { get; set; }
            public string CouponName { get; set; }
            public string CouponDescription { get; set; }
            public string CouponImage { get; set; }
            public string CouponPointsInDate { get; set; }
            public string DatePurchased { get; set; }
            public double Amount { get; set; }
            /// <summary>
            /// Nullable, so a missing or null value stays null instead of becoming 0, letting
            /// callers tell no value from a real zero; Score behaves the same way.
            /// </summary>
            public int? ResultsOk { get; set; }
            public bool Verified { get; set; }
            public double? Score { get; set; }
            public List<Specials> Specials { get; set; }
        }
    }
}
