namespace Welmetro.Entities.Request
{
    public class RequestEditPurchaseAndDetail
    {
        public int PurchaseId { get; set; }
    }
}
