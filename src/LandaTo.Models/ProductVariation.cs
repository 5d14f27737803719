/*
 * One orderable variant of a product, with its codes, stream, size limits, weight and price.
 */
namespace LandaTo.Models
{
    public class ProductVariation
    {
        public string OrderCode { get; set; }
        public string StockCode { get; set; }
        public int Stream { get; set; }
        public int[] DefaultSize { get; set; }
        public int[] MinSize { get; set; }
        public int[] MaxSize { get; set; }
        public decimal Weight { get; set; }
        public decimal Price { get; set; }
        public string PriceUnit { get; set; }

        public ProductVariation()
        {
        }

        /// <summary>
        /// Needs DefaultSize with at least three entries; {3000,0,0} gives "3000,0,0", the same
        /// form that ProjectProduct.GetSizeString produces for comparison.
        /// </summary>
        public string GetDefaultSizeString()
        {
            return string.Format("{0},{1},{2}", DefaultSize[0], DefaultSize[1], DefaultSize[2]);
        }
    }
}
