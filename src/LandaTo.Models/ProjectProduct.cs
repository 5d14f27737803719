/*
 * Represents one product line placed in a project, with its chosen size, angle, price and
 * quantity. Size is a three-entry array that is not initialized here, so Code, Equals and
 * GetSizeString throw until it is set. GetPrice multiplies the unit Price by GetQuantity, whose
 * basis depends on Type and Unit. ShowSpecialPrice checks the line against a catalogue list of
 * Product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaTo.Models.Enums;

namespace LandaTo.Models
{
    public class ProjectProduct
    {
        public string Code
        {
            // Stock code followed by each size padded to four digits: "ABC" with {1500,0,90} gives
            // "ABC150000000090"; PadLeft never truncates, so a size above 9999 makes the code
            // longer.
            get { return string.Format("{0}{1}{2}{3}", StockCode, Size[0].ToString().PadLeft(4, '0'), Size[1].ToString().PadLeft(4, '0'), Size[2].ToString().PadLeft(4, '0')); }
        }

        public string StockCode { get; set; }
        public string OrderCode { get; set; }
        public string Name { get; set; }
        public ProductTypes Type { get; set; }
        public ProductSeries Serie { get; set; }
        public ProductConductives Conductive { get; set; }
        public int Stream { get; set; }
        public int[] Size { get; set; }
        public double Angle { get; set; }
        public ProductDirection Direction { get; set; }
        public ProductRotation Rotation { get; set; }
        public string Unit { get; set; }
        public decimal Price { get; set; }
        public string PriceUnit { get; set; }
        public decimal Weight { get; set; }
        public string Position { get; set; }
        public string Box { get; set; }
        public string Note { get; set; }
        public Dictionary<string, string> ExtraValues { get; set; }
        public int OrderNo { get; set; }
        public decimal Quantity { get; set; }
        public string LineName { get; set; }
        public bool Connection { get; set; }
        public ProductStatuses Status { get; set; }

        /// <summary>
        /// New lines count as one unit priced in USD, with status NA and Unit "AD", which
        /// GetQuantity treats like any unit other than "MT".
        /// </summary>
        public ProjectProduct()
        {
            Status = ProductStatuses.NA;
            Quantity = 1;
            PriceUnit = "USD";
            Unit = "AD";
        }

        /// <summary>
        /// Compares identity, geometry, price, weight and line name but ignores Quantity, Note,
        /// Position, Box, ExtraValues, OrderNo and Status, so lines that differ only there are
        /// equal; null or another type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ProjectProduct other)
            {
                if (other.Serie != this.Serie) return false;
                if (other.Conductive != this.Conductive) return false;
                if (other.Stream != this.Stream) return false;
                if (other.Type != this.Type) return false;
                if (other.Angle != this.Angle) return false;
                if (other.Direction != this.Direction) return false;
                if (other.Rotation != this.Rotation) return false;
                if (other.Size[0] != this.Size[0]) return false;
                if (other.Size[1] != this.Size[1]) return false;
                if (other.Size[2] != this.Size[2]) return false;
                if (other.OrderCode != this.OrderCode) return false;
                if (other.StockCode != this.StockCode) return false;
                if (other.Name != this.Name) return false;
                if (other.Price != this.Price) return false;
                if (other.Weight != this.Weight) return false;
                if (other.LineName != this.LineName) return false;

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// A standard length with Size[0] 2500, Quantity 2 and Price 10 gives 5 × 10 = 50.
        /// </summary>
        public decimal GetPrice()
        {
            return this.GetQuantity() * this.Price;
        }

        public decimal GetQuantity()
        {
            try
            {
                if (this.Type == ProductTypes.StandardLength || this.Type == ProductTypes.StandardLengthBoltOn)
                {
                    // Size[0] divided by 1000, times Quantity: 2500 and 2 give 2.5 × 2 = 5.
                    return Convert.ToDecimal(this.Size[0] / 1000.0) * this.Quantity;
                }
                else if (this.Unit == "MT")
                {
                    // Sum of all three sizes divided by 1000: {1000,500,300} with Quantity 1 gives
                    // 1.8.
                    return Convert.ToDecimal((this.Size[0] + this.Size[1] + this.Size[2]) / 1000.0) * this.Quantity;
                }
                else
                {
                    return this.Quantity;
                }
            }
            catch { }

            // Reached only after a swallowed exception, such as a null or too-short Size; the line
            // then counts as 1 whatever its Quantity.
            return 1;
        }

        /// <summary>
        /// Comma-joined first three sizes, e.g. "3000,0,0", in the same form as
        /// ProductVariation.GetDefaultSizeString.
        /// </summary>
        public string GetSizeString()
        {
            return string.Format("{0},{1},{2}", Size[0], Size[1], Size[2]);
        }

        /// <summary>
        /// True for the non-standard length types, or when the size equals the default size of the
        /// matching catalogue variation; false when the sizes differ or no variation matches both
        /// codes.
        /// </summary>
        public bool ShowSpecialPrice(List<Product> products)
        {
            if (this.Type == ProductTypes.NonStandardLength || this.Type == ProductTypes.NonStandardLengthBoltOn)
                return true;

            // Takes the first product that owns a variation with the same order and stock codes; a
            // null list throws ArgumentNullException from LINQ.
            var product = products.FirstOrDefault(c => c.Variations.Any(d => d.OrderCode == this.OrderCode && d.StockCode == this.StockCode));
            if (product != null)
            {
                var variation = product.Variations.FirstOrDefault(d => d.OrderCode == this.OrderCode && d.StockCode == this.StockCode);
                // A default of {3000,0,0} against a Size of {3000,0,0} gives true, while a Size of
                // {2500,0,0} gives false.
                if (variation != null)
                    return variation.GetDefaultSizeString() == this.GetSizeString();
            }

            return false;
        }
    }
}
