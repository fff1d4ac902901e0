using Welmetro.Entities;

namespace Welmetro.Data
{
    public class TypePurchaseDAL
    {
        public TypePurchase GetTypePurchase(int typePurchaseId)
        {
            using var context = new WelmetroContext();
            return context.TypePurchases.Find(typePurchaseId);
        }
    }
}
