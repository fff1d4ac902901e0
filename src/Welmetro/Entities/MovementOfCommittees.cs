namespace Welmetro.Entities
{
    public class MovementOfCommittees
    {
        public int MovementOfCommitteesId { get; set; }
        public int UserId { get; set; }
        public int PurchaseId { get; set; }
        public decimal Amount { get; set; }
        public DateTime MovementDate { get; set; }
    }
}
