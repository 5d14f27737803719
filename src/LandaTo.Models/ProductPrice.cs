/*
 * Price and weight for one product code, with its order and stock codes, both stored as decimals.
 */
namespace LandaTo.Models
{
    public class ProductPrice
    {
        public string Code { get; set; }
        public string OrderCode { get; set; }
        public string StockCode { get; set; }
        public decimal Weight { get; set; }
        public decimal Price { get; set; }

        public ProductPrice()
        {
        }
    }
}
