namespace Welmetro.Entities
{
    public class User
    {
        public int UserId { get; set; }
        public string Name { get; set; }
    }
}
