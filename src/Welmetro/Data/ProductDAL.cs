using Welmetro.Entities;

namespace Welmetro.Data
{
    public class ProductDAL
    {
        public Product GetProduct(int productId)
        {
            using var context = new WelmetroContext();
            return context.Products.Find(productId);
        }
    }
}
