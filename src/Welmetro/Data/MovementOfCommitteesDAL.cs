using Welmetro.Entities;

namespace Welmetro.Data
{
    public class MovementOfCommitteesDAL
    {
        public void SaveMovement(MovementOfCommittees movement)
        {
            using var context = new WelmetroContext();
            context.MovementOfCommittees.Add(movement);
            context.SaveChanges();
        }

        public List<MovementOfCommittees> GetMovementsByPurchase(int purchaseId)
        {
            using var context = new WelmetroContext();
            return context.MovementOfCommittees.Where(m => m.PurchaseId == purchaseId).ToList();
        }
    }
}
