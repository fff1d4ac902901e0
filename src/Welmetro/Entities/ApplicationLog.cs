namespace Welmetro.Entities
{
    public class ApplicationLog
    {
        public int ApplicationLogId { get; set; }
        public string Method { get; set; }
        public string Message { get; set; }
        public DateTime LogDate { get; set; }
    }
}
