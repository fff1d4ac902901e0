using Welmetro.Data;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class PurchasesManager(PurchaseDAL purchaseDAL, StoreInventoryDAL storeInventoryDAL, UserNetworkDAL userNetworkDAL, ProductDAL productDAL, UserCommissionDAL userCommissionDAL, MovementOfCommitteesDAL movementOfCommitteesDAL,
        ApplicationLogDAL applicationLogDAL, PromotionDAL promotionDAL, TypePurchaseDAL typePurchaseDAL, UserDAL userDAL, TravelPointsDAL travelPointsDAL)
    {
        private static readonly Lock stockLock = new();

        public ResponseSavePurchase SavePurchase(RequestPurchases request)
        {
            using var stockScope = stockLock.EnterScope();
            try
            {
                var typePurchase = typePurchaseDAL.GetTypePurchase(request.TypePurchaseId);
                if (userDAL.GetUser(request.UserId) == null || typePurchase == null || request.Products == null || request.Products.Count == 0)
                {
                    return null;
                }

                var purchase = new Purchase()
                {
                    UserId = request.UserId,
                    StoreId = request.StoreId,
                    TypePurchaseId = request.TypePurchaseId,
                    PurchaseDate = DateTime.Now,
                    Status = "Pending",
                    ShippingStatus = "Pending",
                    Details = new List<PurchaseDetail>()
                };

                foreach (var item in request.Products)
                {
                    var product = productDAL.GetProduct(item.ProductId);
                    if (product == null || item.Quantity < 1)
                    {
                        return null;
                    }

                    if (storeInventoryDAL.GetStock(request.StoreId, item.ProductId) < item.Quantity + purchase.Details.Where(d => d.ProductId == item.ProductId).Sum(d => d.Quantity))
                    {
                        throw new Exception("Insufficient stock for product " + item.ProductId);
                    }

                    var price = product.Price - product.Price * promotionDAL.GetDiscount(item.ProductId) / 100;
                    purchase.Details.Add(new PurchaseDetail() { ProductId = item.ProductId, Quantity = item.Quantity, Price = price, Subtotal = price * item.Quantity });
                    purchase.Total += price * item.Quantity;
                    purchase.Points += product.Points * item.Quantity;
                }

                purchaseDAL.SavePurchase(purchase);
                foreach (var detail in purchase.Details)
                {
                    storeInventoryDAL.UpdateStock(purchase.StoreId, detail.ProductId, -detail.Quantity);
                }

                var sponsorId = userNetworkDAL.GetSponsor(purchase.UserId);
                if (sponsorId != null)
                {
                    AddCommission(sponsorId.Value, purchase.PurchaseId, purchase.Total * typePurchase.CommissionPercentage / 100);
                }

                travelPointsDAL.AddPoints(purchase.UserId, purchase.Points);

                return new ResponseSavePurchase() { PurchaseId = purchase.PurchaseId };
            }
            catch (Exception e)
            {
                applicationLogDAL.SaveLog(new ApplicationLog() { Method = "SavePurchase", Message = e.Message, LogDate = DateTime.Now });
                throw;
            }
        }

        public List<Purchase> PurchasesByUserPagination(RequestPurchasesByUser request)
        {
            if (request.Page < 1 || request.PageSize < 1)
            {
                return null;
            }

            return purchaseDAL.GetPurchasesByUser(request.UserId, request.Page, request.PageSize);
        }

        public List<PurchaseDetail> DetailPurchasesByPurchasePagination(RequestDetailPurchasesByPurchase request)
        {
            if (request.Page < 1 || request.PageSize < 1)
            {
                return null;
            }

            return purchaseDAL.GetDetailsByPurchase(request.PurchaseId, request.Page, request.PageSize);
        }

        public void DeletePurchase(RequestDeletePurchase request)
        {
            using var stockScope = stockLock.EnterScope();
            var purchase = GetPurchase(request.PurchaseId);
            foreach (var detail in purchase.Details)
            {
                storeInventoryDAL.UpdateStock(purchase.StoreId, detail.ProductId, detail.Quantity);
            }

            foreach (var movement in movementOfCommitteesDAL.GetMovementsByPurchase(purchase.PurchaseId))
            {
                AddCommission(movement.UserId, purchase.PurchaseId, -movement.Amount);
            }

            travelPointsDAL.AddPoints(purchase.UserId, -purchase.Points);
            purchaseDAL.DeletePurchase(purchase);
        }

        public void SavePaymentDeposit(RequestPaymentDeposit request)
        {
            var purchase = GetPurchase(request.PurchaseId);
            purchase.PaymentImage = request.PaymentImage;
            purchase.Status = "Paid";
            purchaseDAL.UpdatePurchase(purchase);
        }

        public List<Purchase> GetPurchaseForAdminPagination(RequestPurchaseForAdmin request)
        {
            if (request.Page < 1 || request.PageSize < 1)
            {
                return null;
            }

            return purchaseDAL.GetPurchases(request.Page, request.PageSize);
        }

        public Purchase GetEditPurchaseAdmin(RequestEditPurchaseAndDetail request)
        {
            return purchaseDAL.GetPurchase(request.PurchaseId);
        }

        public List<PurchaseDetail> GetPurchaseDetailForAdmin(RequestEditPurchaseAndDetail request)
        {
            return purchaseDAL.GetPurchase(request.PurchaseId)?.Details;
        }

        public bool UpdatePurchase(RequestUpdatePurchaseAdmin request)
        {
            var purchase = purchaseDAL.GetPurchase(request.PurchaseId);
            if (purchase == null || string.IsNullOrEmpty(request.Status))
            {
                return false;
            }

            purchase.Status = request.Status;
            purchaseDAL.UpdatePurchase(purchase);
            return true;
        }

        public List<Purchase> GetPurchaseForReport(RequestPurchaseForReport request)
        {
            if (request.StartDate > request.EndDate)
            {
                return null;
            }

            return purchaseDAL.GetPurchasesByDate(request.StartDate, request.EndDate);
        }

        public List<PurchaseDetail> GetDetailPurchaseForReport(RequestPurchaseForReport request)
        {
            return GetPurchaseForReport(request)?.SelectMany(p => p.Details).ToList();
        }

        public List<Purchase> GetPurchasesByWholesale(RequestPurchaseByWholesale request)
        {
            if (userDAL.GetUser(request.UserId) == null)
            {
                return null;
            }

            return purchaseDAL.GetWholesalePurchases(request.UserId);
        }

        public void ApprobeShippingStatusPurchase(RequestPurchaseId request)
        {
            var purchase = GetPurchase(request.PurchaseId);
            purchase.ShippingStatus = "Approved";
            purchaseDAL.UpdatePurchase(purchase);
        }

        private Purchase GetPurchase(int purchaseId)
        {
            return purchaseDAL.GetPurchase(purchaseId) ?? throw new Exception("Purchase not found");
        }

        private void AddCommission(int userId, int purchaseId, decimal amount)
        {
            userCommissionDAL.AddBalance(userId, amount);
            movementOfCommitteesDAL.SaveMovement(new MovementOfCommittees() { UserId = userId, PurchaseId = purchaseId, Amount = amount, MovementDate = DateTime.Now });
        }
    }
}
