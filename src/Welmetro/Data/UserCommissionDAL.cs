using Welmetro.Entities;

namespace Welmetro.Data
{
    public class UserCommissionDAL
    {
        public void AddBalance(int userId, decimal amount)
        {
            using var context = new WelmetroContext();
            var commission = context.UserCommissions.FirstOrDefault(c => c.UserId == userId) ?? context.UserCommissions.Add(new UserCommission { UserId = userId }).Entity;
            commission.Balance += amount;
            context.SaveChanges();
        }
    }
}
