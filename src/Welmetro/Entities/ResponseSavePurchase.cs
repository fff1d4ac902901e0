namespace Welmetro.Entities
{
    public class ResponseSavePurchase
    {
        public int PurchaseId { get; set; }
    }
}
