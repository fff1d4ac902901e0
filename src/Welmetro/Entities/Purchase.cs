namespace Welmetro.Entities
{
    public class Purchase
    {
        public int PurchaseId { get; set; }
        public int UserId { get; set; }
        public int StoreId { get; set; }
        public int TypePurchaseId { get; set; }
        public DateTime PurchaseDate { get; set; }
        public decimal Total { get; set; }
        public int Points { get; set; }
        public string Status { get; set; }
        public string PaymentImage { get; set; }
        public string ShippingStatus { get; set; }
        public List<PurchaseDetail> Details { get; set; }
    }
}
