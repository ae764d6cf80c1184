/*
 * Shapes the full record of one purchased coupon: the coupon definition with its bonus profile and
 * offered match lines, the purchase itself (player, date, amount, verification and score), the
 * per-line outcome of that purchase and any specials earned. Several nested types repeat identical
 * members under different names, such as ResultDetail, Result2, Result3, Result22 and Bet, or
 * Detail2 and Match, so each position in the tree has its own type.
 */
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Coupons
{
    public class CouponsGetPurchasedResponse : BasicGameResponse<CouponsGetPurchasedResponse.DataResponseDefinition>
    {
        /// <summary>
        /// One bonus tier: applies Multiplier when the count of correct events falls between
        /// EventsOkFrom and EventsOkTo.
        /// </summary>
        public class Detail
        {
            public int Id { get; set; }
            public int EventsOkFrom { get; set; }
            public int EventsOkTo { get; set; }
            public double Multiplier { get; set; }
        }

        /// <summary>
        /// Named bonus profile grouping its tiers in Detail.
        /// </summary>
        public class BonusProfile
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public List<Detail> Detail { get; set; }
        }

        /// <summary>
        /// A selectable result of a match line with its Quota, display Order and OutcomeHash.
        /// </summary>
        public class ResultDetail
        {
            public int Id { get; set; }
            public string Result { get; set; }
            public double Quota { get; set; }
            public int Order { get; set; }
            public string OutcomeHash { get; set; }
        }

        /// <summary>
        /// A match line offered by the coupon, with teams, class, Jolly settings and the results
        /// that can be picked.
        /// </summary>
        public class Detail2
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
            /// <summary>
            /// The same five members as Result2, Result3, Result22 and Bet, but as separate types,
            /// so values must be copied field by field to move between them.
            /// </summary>
            public List<ResultDetail> Results { get; set; }
        }

        /// <summary>
        /// The coupon definition as embedded in a purchase; it has the same members as
        /// CouponsResponse.DataResponseDefinition except Jackpot.
        /// </summary>
        public class Coupon
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string Image { get; set; }
            public string ValidFrom { get; set; }
            public string ValidTo { get; set; }
            public string PlayableFrom { get; set; }
            public string PlayableTo { get; set; }
            public string PointsInDate { get; set; }
            /// <summary>
            /// Holds the profile id beside the full BonusProfile object below, so both may be read.
            /// </summary>
            public int BonufProfileId { get; set; }
            public BonusProfile BonusProfile { get; set; }
            public double FixedAmount { get; set; }
            public double MinAmount { get; set; }
            public double MaxAmount { get; set; }
            public double JollyMultiplier { get; set; }
            public double JollyCost { get; set; }
            public int Order { get; set; }
            /// <summary>
            /// The offered match lines, as opposed to DataResponseDefinition.Detail, which holds
            /// the lines of this purchase.
            /// </summary>
            public List<Detail2> Detail { get; set; }
        }

        public class Result2
        {
            public int Id { get; set; }
            public string Result { get; set; }
            public double Quota { get; set; }
            public int Order { get; set; }
            public string OutcomeHash { get; set; }
        }

        /// <summary>
        /// A match as it appears in a purchased line; its members mirror Detail2.
        /// </summary>
        public class Match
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
            public List<Result2> Results { get; set; }
        }

        public class Result3
        {
            public int Id { get; set; }
            public string Result { get; set; }
            public double Quota { get; set; }
            public int Order { get; set; }
            public string OutcomeHash { get; set; }
        }

        public class Result22
        {
            public int Id { get; set; }
            public string Result { get; set; }
            public double Quota { get; set; }
            public int Order { get; set; }
            public string OutcomeHash { get; set; }
        }

        public class Bet
        {
            public int Id { get; set; }
            public string Result { get; set; }
            public double Quota { get; set; }
            public int Order { get; set; }
            public string OutcomeHash { get; set; }
        }

        /// <summary>
        /// One line of the purchase, grouping the match, two result slots typed Result3 and
        /// Result22, and the Bet record.
        /// </summary>
        public class Detail3
        {
            public Match Match { get; set; }
            public Result3 Result { get; set; }
            public Result22 Result2 { get; set; }
            public Bet Bet { get; set; }
        }

        /// <summary>
        /// Pairs a Special with a Count, as in the purchased-list response, but declared again here
        /// as its own type.
        /// </summary>
        public class Specials
        {
            public int Count { get; set; }
            public Special Special { get; set; }
        }

        public class Special
        {
            public int Id { get; set; }
            public string Description { get; set; }
            public int ResultsOkFrom { get; set; }
            public int ResultsOkTo { get; set; }
            public bool Jolly { get; set; }
            public double ValueScale { get; set; }
        }

        /// <summary>
        /// Root payload of one purchase.
        /// </summary>
        public class DataResponseDefinition
        {
            public Coupon Coupon { get; set; }
            public int PlayerId { get; set; }
            public string DatePurchased { get; set; }
            public int Amount { get; set; }
            /// <summary>
            /// Nullable, so a missing value stays null rather than 0; Score works the same way.
            /// </summary>
            public int? ResultsOk { get; set; }
            public bool Verified { get; set; }
            public double? Score { get; set; }
            public List<Detail3> Detail { get; set; }
            public List<Specials> Specials { get; set; }
        }
    }
}
