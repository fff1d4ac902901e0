namespace Welmetro.Entities.Request
{
    public class RequestPurchaseProduct
    {
        public int ProductId { get; set; }
        public int Quantity { get; set; }
    }
}
