namespace Welmetro.Entities.Request
{
    public class RequestPurchaseForAdmin
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
    }
}
