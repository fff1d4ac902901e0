using Welmetro.Entities;

namespace Welmetro.Data
{
    public class StoreInventoryDAL
    {
        public int GetStock(int storeId, int productId)
        {
            using var context = new WelmetroContext();
            return context.StoreInventories.Where(i => i.StoreId == storeId && i.ProductId == productId).Sum(i => i.Quantity);
        }

        public void UpdateStock(int storeId, int productId, int amount)
        {
            using var context = new WelmetroContext();
            var inventory = context.StoreInventories.First(i => i.StoreId == storeId && i.ProductId == productId);
            inventory.Quantity += amount;
            context.SaveChanges();
        }
    }
}
