namespace Welmetro.Entities
{
    public class UserCommission
    {
        public int UserCommissionId { get; set; }
        public int UserId { get; set; }
        public decimal Balance { get; set; }
    }
}
