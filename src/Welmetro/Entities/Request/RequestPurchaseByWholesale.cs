namespace Welmetro.Entities.Request
{
    public class RequestPurchaseByWholesale
    {
        public int UserId { get; set; }
    }
}
