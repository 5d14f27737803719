using DrawingService;
using LandaTo.BLL;
using LandaTo.Core.Helpers;
using LandaTo.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace LandaTo.Tests
{
    public class CatalogManagerTests
    {
        [Fact]
        public void ProductManagerFetchesOnceADayAndServesTheStoredProductsWhenTheServiceIsDown()
        {
            TestEnvironment.Use();
            var path = FileHelper.GetFilePath("products");
            File.Delete(path);

            Assert.Equal(Catalog.Products.Count, new ProductManager().Context.Count);

            // A file dated yesterday is stale, so the next manager asks the service; with the
            // service down it must fall back to the stored copy, which still holds the whole
            // catalog.
            File.SetLastWriteTime(path, DateTime.Today.AddDays(-1));
            using (TestEnvironment.ServiceDown())
            {
                Assert.Equal(Catalog.Products.Count, new ProductManager().Context.Count);
            }

            // Written now, so it counts as today's file: the manager reads it as it is and returns
            // the single item, not the served catalog.
            FileHelper.WriteObject("products", new List<Product> { new Product { Id = "stored today" } });
            Assert.Equal("stored today", new ProductManager().Context.Single().Id);

            File.SetLastWriteTime(path, DateTime.Today.AddDays(-1));
            Assert.Equal(Catalog.Products.Count, new ProductManager().Context.Count);
        }

        [Fact]
        public void ProductPriceManagerFetchesOnceADayAndServesTheStoredPricesWhenTheServiceIsDown()
        {
            TestEnvironment.Use();
            var path = FileHelper.GetFilePath("productprices");
            File.Delete(path);

            var prices = new ProductPriceManager("TRY-1").Context;
            var variation = Catalog.Products.Last().Variations.Last();
            var price = prices.Single(c => c.OrderCode == variation.OrderCode);
            Assert.Equal(Catalog.Prices.Count, prices.Count);
            // The served price row for the last product's last variation, found by order code,
            // must carry that variation's stock code, price and weight.
            Assert.Equal((variation.StockCode, variation.Price, variation.Weight), (price.StockCode, price.Price, price.Weight));

            File.SetLastWriteTime(path, DateTime.Today.AddDays(-1));
            using (TestEnvironment.ServiceDown())
            {
                Assert.Equal(prices.Count, new ProductPriceManager("TRY-1").Context.Count);
            }

            FileHelper.WriteObject("productprices", new List<ProductPrice> { new ProductPrice { OrderCode = "stored today" } });
            Assert.Equal("stored today", new ProductPriceManager("TRY-1").Context.Single().OrderCode);

            File.SetLastWriteTime(path, DateTime.Today.AddDays(-1));
            Assert.Equal(prices.Count, new ProductPriceManager("TRY-1").Context.Count);
        }
    }
}
