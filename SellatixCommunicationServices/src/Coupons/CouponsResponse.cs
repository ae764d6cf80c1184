/*
 * Payload listing the coupons on offer. Each entry carries display fields, validity and play
 * windows as strings, a bonus profile with its multiplier tiers, amount and Jolly settings, a
 * Jackpot flag and the match lines, each with the results that can be picked.
 */
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Coupons
{    
    public class CouponsResponse : BasicGameResponse<CouponsResponse.DataResponseDefinition[]>
    {
        /// <summary>
        /// One bonus tier: Multiplier applies when the count of correct events falls between
        /// EventsOkFrom and EventsOkTo.
        /// </summary>
        public class BonusDetail
        {
            public int Id { get; set; }
            public int EventsOkFrom { get; set; }
            public int EventsOkTo { get; set; }
            public double Multiplier { get; set; }
        }

        /// <summary>
        /// Named bonus profile whose tiers are listed in Detail.
        /// </summary>
        public class BonusProfile
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public List<BonusDetail> Detail { get; set; }
        }

        /// <summary>
        /// A selectable result with its Quota, display Order and OutcomeHash; its Id is the kind of
        /// value a CouponsPurchaseRequest.ResultsDescriptor carries as ResultId.
        /// </summary>
        public class ResultDefinition
        {
            public int Id { get; set; }
            public string Result { get; set; }
            public double Quota { get; set; }
            public int Order { get; set; }
            public string OutcomeHash { get; set; }
        }

        /// <summary>
        /// A match line of the coupon, with teams, images, class, Jolly settings and its results;
        /// its Id matches the CouponDetailId a purchase request sends.
        /// </summary>
        public class Detail
        {
            public int Id { get; set; }
            public int MatchId { get; set; }
            public string MatchTime { get; set; }
            public string HomeTeam { get; set; }
            public string HomeTeamImage { get; set; }
            public string AwayTeam { get; set; }
            public string AwayTeamImage { get; set; }
            public string ClassId { get; set; }
            public string ClassName { get; set; }
            public bool Jolly { get; set; }
            public double JollyMultiplier { get; set; }
            public double JollyCost { get; set; }
            public int Order { get; set; }
            public List<ResultDefinition> Results { get; set; }
        }        

        public class DataResponseDefinition
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string Image { get; set; }
            /// <summary>
            /// Validity, play and points dates arrive as strings and are left unparsed here.
            /// </summary>
            public string ValidFrom { get; set; }
            public string ValidTo { get; set; }
            public string PlayableFrom { get; set; }
            public string PlayableTo { get; set; }
            public string PointsInDate { get; set; }
            /// <summary>
            /// The profile id is kept beside the full BonusProfile object below.
            /// </summary>
            public int BonufProfileId { get; set; }
            public BonusProfile BonusProfile { get; set; }
            /// <summary>
            /// FixedAmount, MinAmount and MaxAmount are plain doubles, so an absent value reads as
            /// 0.
            /// </summary>
            public double FixedAmount { get; set; }
            public double MinAmount { get; set; }
            public double MaxAmount { get; set; }
            public double JollyMultiplier { get; set; }
            public double JollyCost { get; set; }
            public int Order { get; set; }
            /// <summary>
            /// Jackpot exists only in this listing, not in the coupon embedded in
            /// CouponsGetPurchasedResponse.
            /// </summary>
            public bool Jackpot { get; set; }
            public List<Detail> Detail { get; set; }
        }

    }
}
