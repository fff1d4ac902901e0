namespace Welmetro.Entities
{
    public class TypePurchase
    {
        public int TypePurchaseId { get; set; }
        public string Name { get; set; }
        public decimal CommissionPercentage { get; set; }
        public bool IsWholesale { get; set; }
    }
}
