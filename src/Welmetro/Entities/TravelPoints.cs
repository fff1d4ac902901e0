namespace Welmetro.Entities
{
    public class TravelPoints
    {
        public int TravelPointsId { get; set; }
        public int UserId { get; set; }
        public int Points { get; set; }
    }
}
