namespace Welmetro.Entities
{
    public class UserNetwork
    {
        public int UserNetworkId { get; set; }
        public int UserId { get; set; }
        public int SponsorId { get; set; }
    }
}
