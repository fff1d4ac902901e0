using Microsoft.EntityFrameworkCore;
using Welmetro.Entities;

namespace Welmetro.Data
{
    public class WelmetroContext : DbContext
    {
        public static string ConnectionString { get; set; }

        public DbSet<User> Users { get; set; }
        public DbSet<UserNetwork> UserNetworks { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<StoreInventory> StoreInventories { get; set; }
        public DbSet<Promotion> Promotions { get; set; }
        public DbSet<TypePurchase> TypePurchases { get; set; }
        public DbSet<Purchase> Purchases { get; set; }
        public DbSet<PurchaseDetail> PurchaseDetails { get; set; }
        public DbSet<UserCommission> UserCommissions { get; set; }
        public DbSet<MovementOfCommittees> MovementOfCommittees { get; set; }
        public DbSet<TravelPoints> TravelPoints { get; set; }
        public DbSet<ApplicationLog> ApplicationLogs { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<User>().HasData(new User { UserId = 1, Name = "Sponsor" }, new User { UserId = 2, Name = "Member" });
            modelBuilder.Entity<UserNetwork>().HasData(new UserNetwork { UserNetworkId = 1, UserId = 2, SponsorId = 1 });
            modelBuilder.Entity<TypePurchase>().HasData(
                new TypePurchase { TypePurchaseId = 1, Name = "Retail", CommissionPercentage = 10 },
                new TypePurchase { TypePurchaseId = 2, Name = "Wholesale", CommissionPercentage = 5, IsWholesale = true });
            modelBuilder.Entity<Product>().HasData(
                new Product { ProductId = 1, Name = "Product 1", Price = 100.00m, Points = 10 },
                new Product { ProductId = 2, Name = "Product 2", Price = 250.00m, Points = 25 });
            modelBuilder.Entity<StoreInventory>().HasData(
                new StoreInventory { StoreInventoryId = 1, StoreId = 1, ProductId = 1, Quantity = 50 },
                new StoreInventory { StoreInventoryId = 2, StoreId = 1, ProductId = 2, Quantity = 20 });
            modelBuilder.Entity<Promotion>().HasData(new Promotion { PromotionId = 1, ProductId = 2, Discount = 10, Active = true });
        }
    }
}
