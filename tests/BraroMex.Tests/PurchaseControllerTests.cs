using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Welmetro.Data;
using Xunit;

namespace BraroMex.Tests
{
    public class PurchaseControllerTests
    {
        private static readonly WebApplicationFactory<Program> Factory = new WebApplicationFactory<Program>()
            .WithWebHostBuilder(builder => builder.UseSetting("ConnectionStrings:Welmetro", "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db")));

        private readonly HttpClient client = Factory.CreateClient();

        public PurchaseControllerTests()
        {
            var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(Factory.Services.GetRequiredService<IConfiguration>()["Jwt:Key"]));
            var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor()
            {
                Expires = DateTime.UtcNow.AddHours(1),
                SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256)
            });
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        [Fact]
        public async Task SavePurchaseRecordsTotalStockCommissionAndPoints()
        {
            var before = State();
            var id = await Save(2, 1, (1, 2), (2, 1));

            Assert.Equal((before.Stock1 - 2, before.Stock2 - 1, before.Balance + 42.5m, before.Points + 45, before.Purchases + 1), State());
            using var context = new WelmetroContext();
            Assert.Equal(425m, context.Purchases.Find(id).Total);
            var movement = context.MovementOfCommittees.Single(m => m.PurchaseId == id);
            Assert.Equal((1, 42.5m), (movement.UserId, movement.Amount));
        }

        [Fact]
        public async Task RequestWithoutTokenIsUnauthorized()
        {
            var response = await Factory.CreateClient().PostAsJsonAsync("/v1/Purchase/SavePurchase", new { });
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }

        [Fact]
        public async Task SavePurchaseOverStockSavesNothingAndLogs()
        {
            var before = State();

            var (status, body) = await Post("SavePurchase", new { userId = 2, storeId = 1, typePurchaseId = 1, products = new[] { new { productId = 1, quantity = before.Stock1 }, new { productId = 1, quantity = before.Stock1 } } });

            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Equal("Insufficient stock for product 1", body.GetProperty("message").GetString());
            Assert.Equal(before, State());
            using var context = new WelmetroContext();
            Assert.Contains(context.ApplicationLogs, l => l.Method == "SavePurchase" && l.Message == "Insufficient stock for product 1");
        }

        [Theory]
        [InlineData("SavePurchase", "{\"userId\":2,\"typePurchaseId\":1,\"products\":[{\"productId\":99,\"quantity\":1}]}")]
        [InlineData("SavePurchase", "{\"userId\":99,\"typePurchaseId\":1,\"products\":[{\"productId\":1,\"quantity\":1}]}")]
        [InlineData("PurchasesByUser", "{\"userId\":2,\"page\":0,\"pageSize\":5}")]
        [InlineData("DetailPurchasesByPurchase", "{\"purchaseId\":1,\"page\":1,\"pageSize\":0}")]
        [InlineData("GetPurchaseForAdmin", "{\"page\":0,\"pageSize\":5}")]
        [InlineData("GetEditPurchaseAdmin", "{\"purchaseId\":999999}")]
        [InlineData("GetPurchaseDetailForAdmin", "{\"purchaseId\":999999}")]
        [InlineData("UpdatePurchase", "{\"purchaseId\":999999,\"status\":\"Paid\"}")]
        [InlineData("GeneratePurchaseReport", "{\"startDate\":\"2026-02-02\",\"endDate\":\"2026-02-01\"}")]
        [InlineData("GetPurchasesByWholesale", "{\"userId\":99}")]
        public async Task IncorrectDataIsBadRequest(string action, string json)
        {
            var (status, body) = await Post(action, JsonDocument.Parse(json).RootElement);
            Assert.Equal((HttpStatusCode.BadRequest, "Incorrect data"), (status, body.GetProperty("message").GetString()));
        }

        [Theory]
        [InlineData("DeletePurchase")]
        [InlineData("SavePaymentDeposit")]
        [InlineData("ApprobeShippingStatusPurchase")]
        public async Task UnknownPurchaseIsServerError(string action)
        {
            var (status, body) = await Post(action, new { purchaseId = 999999 });
            Assert.Equal((HttpStatusCode.InternalServerError, "Purchase not found"), (status, body.GetProperty("message").GetString()));
        }

        [Fact]
        public async Task PurchasesByUserPagesNewestFirst()
        {
            var older = await Save(1, 1, (1, 1));
            var newer = await Save(1, 1, (1, 1));

            Assert.Equal(newer, (await Ids("PurchasesByUser", new { userId = 1, page = 1, pageSize = 1 })).Single());
            Assert.Equal(older, (await Ids("PurchasesByUser", new { userId = 1, page = 2, pageSize = 1 })).Single());
        }

        [Fact]
        public async Task DetailPurchasesByPurchasePagesLines()
        {
            var id = await Save(2, 1, (1, 1), (2, 1));
            Assert.Equal(2, (await Data("DetailPurchasesByPurchase", new { purchaseId = id, page = 2, pageSize = 1 })).EnumerateArray().Single().GetProperty("productId").GetInt32());
        }

        [Fact]
        public async Task GetPurchaseForAdminPagesNewestFirst()
        {
            await Save(2, 1, (1, 1));
            var newest = await Save(1, 1, (1, 1));
            var ids = await Ids("GetPurchaseForAdmin", new { page = 1, pageSize = 2 });
            Assert.Equal(newest, ids[0]);
            Assert.Equal(2, ids.Count);
        }

        [Fact]
        public async Task GetPurchaseDetailForAdminReturnsLines()
        {
            var id = await Save(2, 1, (1, 1), (2, 1));
            Assert.Equal(new[] { 1, 2 }, (await Data("GetPurchaseDetailForAdmin", new { purchaseId = id })).EnumerateArray().Select(d => d.GetProperty("productId").GetInt32()));
        }

        [Fact]
        public async Task GeneratePurchaseReportTakesWholeDays()
        {
            var id = await Save(2, 1, (1, 1));
            var today = DateTime.Today;
            var yesterday = today.AddDays(-1);

            Assert.Contains(id, await Ids("GeneratePurchaseReport", new { startDate = today, endDate = today }));
            Assert.DoesNotContain(id, await Ids("GeneratePurchaseReport", new { startDate = yesterday, endDate = yesterday }));
        }

        [Fact]
        public async Task GenerateDetailPurchaseReportReturnsLines()
        {
            var id = await Save(2, 1, (1, 1), (2, 1));
            Assert.Equal(2, (await Ids("GenerateDetailPurchaseReport", new { startDate = DateTime.Today, endDate = DateTime.Today })).Count(i => i == id));
        }

        [Fact]
        public async Task GetPurchasesByWholesaleReturnsWholesaleOnly()
        {
            var retail = await Save(1, 1, (1, 1));
            var wholesale = await Save(1, 2, (1, 1));
            var ids = await Ids("GetPurchasesByWholesale", new { userId = 1 });
            Assert.Contains(wholesale, ids);
            Assert.DoesNotContain(retail, ids);
        }

        [Fact]
        public async Task SavePaymentImageServesTheUpload()
        {
            var bytes = Encoding.UTF8.GetBytes("payment receipt");
            var form = new MultipartFormDataContent { { new ByteArrayContent(bytes), "imageFile", "receipt.png" } };
            var name = JsonDocument.Parse(await (await client.PostAsync("/v1/Purchase/SavePaymentImage", form)).Content.ReadAsStringAsync()).RootElement.GetProperty("data").GetString();
            Assert.Equal(bytes, await client.GetByteArrayAsync("/StaticFiles/PaymentImg/" + name));

            var empty = await client.PostAsync("/v1/Purchase/SavePaymentImage", new MultipartFormDataContent { { new StringContent("x"), "other" } });
            Assert.Equal(HttpStatusCode.BadRequest, empty.StatusCode);
            Assert.Contains("No image uploaded", await empty.Content.ReadAsStringAsync());

            var page = await client.PostAsync("/v1/Purchase/SavePaymentImage", new MultipartFormDataContent { { new ByteArrayContent(bytes), "imageFile", "receipt.html" } });
            Assert.Equal(HttpStatusCode.BadRequest, page.StatusCode);
        }

        [Fact]
        public async Task SavePaymentDepositMarksPaid()
        {
            var id = await Save(2, 1, (1, 1), (2, 1));
            await Post("SavePaymentDeposit", new { purchaseId = id, paymentImage = "receipt.png" });
            var data = await Data("GetEditPurchaseAdmin", new { purchaseId = id });
            Assert.Equal(("Paid", "receipt.png", 2), (data.GetProperty("status").GetString(), data.GetProperty("paymentImage").GetString(), data.GetProperty("details").GetArrayLength()));
        }

        [Fact]
        public async Task UpdatePurchaseSetsStatus()
        {
            var id = await Save(2, 1, (1, 1));
            Assert.Equal(HttpStatusCode.BadRequest, (await Post("UpdatePurchase", new { purchaseId = id, status = "" })).Status);
            Assert.Equal(HttpStatusCode.OK, (await Post("UpdatePurchase", new { purchaseId = id, status = "Shipped" })).Status);
            Assert.Equal("Shipped", (await Data("GetEditPurchaseAdmin", new { purchaseId = id })).GetProperty("status").GetString());
        }

        [Fact]
        public async Task ApprobeShippingStatusPurchaseApproves()
        {
            var id = await Save(2, 1, (1, 1));
            await Post("ApprobeShippingStatusPurchase", new { purchaseId = id });
            Assert.Equal("Approved", (await Data("GetEditPurchaseAdmin", new { purchaseId = id })).GetProperty("shippingStatus").GetString());
        }

        [Fact]
        public async Task DeletePurchaseRestoresStockCommissionAndPoints()
        {
            var before = State();
            var id = await Save(2, 1, (1, 2), (2, 1));

            Assert.Equal(HttpStatusCode.OK, (await Post("DeletePurchase", new { purchaseId = id })).Status);
            Assert.Equal(before, State());
            using var context = new WelmetroContext();
            Assert.False(context.Purchases.Any(p => p.PurchaseId == id) || context.PurchaseDetails.Any(d => d.PurchaseId == id));
            Assert.Equal(0m, context.MovementOfCommittees.Where(m => m.PurchaseId == id).AsEnumerable().Sum(m => m.Amount));
        }

        private async Task<(HttpStatusCode Status, JsonElement Body)> Post(string action, object request)
        {
            var response = await client.PostAsJsonAsync("/v1/Purchase/" + action, request);
            return (response.StatusCode, JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement);
        }

        private async Task<int> Save(int userId, int typePurchaseId, params (int ProductId, int Quantity)[] products)
        {
            var request = new { userId, storeId = 1, typePurchaseId, products = products.Select(p => new { productId = p.ProductId, quantity = p.Quantity }) };
            return (await Post("SavePurchase", request)).Body.GetProperty("data").GetProperty("purchaseId").GetInt32();
        }

        private async Task<JsonElement> Data(string action, object request)
        {
            return (await Post(action, request)).Body.GetProperty("data");
        }

        private async Task<List<int>> Ids(string action, object request)
        {
            return (await Data(action, request)).EnumerateArray().Select(p => p.GetProperty("purchaseId").GetInt32()).ToList();
        }

        private static (int Stock1, int Stock2, decimal Balance, int Points, int Purchases) State()
        {
            using var context = new WelmetroContext();
            return (context.StoreInventories.Single(i => i.ProductId == 1).Quantity, context.StoreInventories.Single(i => i.ProductId == 2).Quantity,
                context.UserCommissions.Where(c => c.UserId == 1).Select(c => c.Balance).SingleOrDefault(), context.TravelPoints.Where(t => t.UserId == 2).Select(t => t.Points).SingleOrDefault(), context.Purchases.Count());
        }
    }
}
