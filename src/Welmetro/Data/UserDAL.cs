using Welmetro.Entities;

namespace Welmetro.Data
{
    public class UserDAL
    {
        public User GetUser(int userId)
        {
            using var context = new WelmetroContext();
            return context.Users.Find(userId);
        }
    }
}
