using Welmetro.Entities;

namespace Welmetro.Data
{
    public class PromotionDAL
    {
        public decimal GetDiscount(int productId)
        {
            using var context = new WelmetroContext();
            return context.Promotions.Where(p => p.ProductId == productId && p.Active).Select(p => p.Discount).FirstOrDefault();
        }
    }
}
