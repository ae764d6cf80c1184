/*
 * Request for one purchased coupon: it targets the getpurchased endpoint and adds CouponId to the
 * player id and token handled by BasicGameRequest.
 */
namespace Sellatix.Communication.Services.Coupons
{
    public class CouponsGetPurchasedRequest : BasicGameRequest
    {
        public override string Endpoint
        {
            get
            {
                return "https://game.example/api/coupons/getpurchased";
            }
        }
        public int CouponId { get; set; }

        public CouponsGetPurchasedRequest(int PlayerId,string Token,int CouponId)
            : base(PlayerId,Token)
        {             
            // The this qualifier is needed because the parameter shadows the property of the same
            // name.
            this.CouponId = CouponId;
        }        
    }
}
