namespace Welmetro.Entities.Request
{
    public class RequestUpdatePurchaseAdmin
    {
        public int PurchaseId { get; set; }
        public string Status { get; set; }
    }
}
