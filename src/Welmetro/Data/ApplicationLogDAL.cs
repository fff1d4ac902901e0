using Welmetro.Entities;

namespace Welmetro.Data
{
    public class ApplicationLogDAL
    {
        public void SaveLog(ApplicationLog log)
        {
            using var context = new WelmetroContext();
            context.ApplicationLogs.Add(log);
            context.SaveChanges();
        }
    }
}
