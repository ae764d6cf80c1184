/*
 * Request that buys a coupon at the purchase endpoint: the caller sets CouponId and ImportoGiocato
 * and adds one ResultsDescriptor per pick, each naming a coupon detail line and the chosen result
 * id.
 */
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Coupons
{
    public class CouponsPurchaseRequest : BasicGameRequest
    {
        public class ResultsDescriptor
        {
            public int CouponDetailId { get; set; }            
            public int ResultId { get; set; }
        }

        public override string Endpoint
        {
            get
            {
                return "https://game.example/api/coupons/purchase";
            }
        }
        public int CouponId { get; set; }
        public double ImportoGiocato { get; set; }        
        /// <summary>
        /// Starts as an empty list so picks can be added right after construction without a null
        /// check.
        /// </summary>
        public List<ResultsDescriptor> Results { get; set; } = new List<ResultsDescriptor>();

        /// <summary>
        /// Only the player id and token are passed on; CouponId and ImportoGiocato stay 0 until
        /// set.
        /// </summary>
        public CouponsPurchaseRequest(int PlayerId,string Token) : base(PlayerId,Token)
        {                        
        }
    }
}
