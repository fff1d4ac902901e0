using Microsoft.EntityFrameworkCore;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class PurchaseDAL
    {
        public int SavePurchase(Purchase purchase)
        {
            using var context = new WelmetroContext();
            context.Purchases.Add(purchase);
            context.SaveChanges();
            return purchase.PurchaseId;
        }

        public Purchase GetPurchase(int purchaseId)
        {
            using var context = new WelmetroContext();
            return context.Purchases.Include(p => p.Details).FirstOrDefault(p => p.PurchaseId == purchaseId);
        }

        public List<Purchase> GetPurchasesByUser(int userId, int page, int pageSize)
        {
            using var context = new WelmetroContext();
            return Page(context.Purchases.Where(p => p.UserId == userId).OrderByDescending(p => p.PurchaseDate), page, pageSize);
        }

        public List<PurchaseDetail> GetDetailsByPurchase(int purchaseId, int page, int pageSize)
        {
            using var context = new WelmetroContext();
            return Page(context.PurchaseDetails.Where(d => d.PurchaseId == purchaseId).OrderBy(d => d.PurchaseDetailId), page, pageSize);
        }

        public List<Purchase> GetPurchases(int page, int pageSize)
        {
            using var context = new WelmetroContext();
            return Page(context.Purchases.OrderByDescending(p => p.PurchaseDate), page, pageSize);
        }

        public List<Purchase> GetPurchasesByDate(DateTime startDate, DateTime endDate)
        {
            using var context = new WelmetroContext();
            return context.Purchases.Include(p => p.Details)
                .Where(p => p.PurchaseDate >= startDate.Date && p.PurchaseDate < endDate.Date.AddDays(1)).ToList();
        }

        public List<Purchase> GetWholesalePurchases(int userId)
        {
            using var context = new WelmetroContext();
            return context.Purchases
                .Where(p => p.UserId == userId && context.TypePurchases.Any(t => t.TypePurchaseId == p.TypePurchaseId && t.IsWholesale)).ToList();
        }

        public void UpdatePurchase(Purchase purchase)
        {
            using var context = new WelmetroContext();
            context.Purchases.Update(purchase);
            context.SaveChanges();
        }

        public void DeletePurchase(Purchase purchase)
        {
            using var context = new WelmetroContext();
            context.Purchases.Remove(purchase);
            context.SaveChanges();
        }

        private static List<T> Page<T>(IQueryable<T> query, int page, int pageSize)
        {
            return query.Skip((page - 1) * pageSize).Take(pageSize).ToList();
        }
    }
}
