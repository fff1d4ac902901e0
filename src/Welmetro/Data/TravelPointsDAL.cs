using Welmetro.Entities;

namespace Welmetro.Data
{
    public class TravelPointsDAL
    {
        public void AddPoints(int userId, int points)
        {
            using var context = new WelmetroContext();
            var travelPoints = context.TravelPoints.FirstOrDefault(t => t.UserId == userId) ?? context.TravelPoints.Add(new TravelPoints { UserId = userId }).Entity;
            travelPoints.Points += points;
            context.SaveChanges();
        }
    }
}
