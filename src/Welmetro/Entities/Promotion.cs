namespace Welmetro.Entities
{
    public class Promotion
    {
        public int PromotionId { get; set; }
        public int ProductId { get; set; }
        public decimal Discount { get; set; }
        public bool Active { get; set; }
    }
}
