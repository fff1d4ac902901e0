using Welmetro.Entities;

namespace Welmetro.Data
{
    public class UserNetworkDAL
    {
        public int? GetSponsor(int userId)
        {
            using var context = new WelmetroContext();
            return context.UserNetworks.Where(n => n.UserId == userId).Select(n => (int?)n.SponsorId).FirstOrDefault();
        }
    }
}
