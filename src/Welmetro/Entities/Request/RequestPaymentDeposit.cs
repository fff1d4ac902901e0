namespace Welmetro.Entities.Request
{
    public class RequestPaymentDeposit
    {
        public int PurchaseId { get; set; }
        public string PaymentImage { get; set; }
    }
}
