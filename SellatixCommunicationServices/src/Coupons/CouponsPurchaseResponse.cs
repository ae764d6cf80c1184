/*
 * Purchase reply payload holding SellatixId and Crediti as public fields rather than properties.
 */
namespace Sellatix.Communication.Services.Coupons
{
    public class CouponsPurchaseResponse : BasicGameResponse<CouponsPurchaseResponse.DataResponseDefinition>
    {
        public class DataResponseDefinition
        {
            public int SellatixId;
            public double Crediti;
        }
    }
}
