/*
 * Pairs a catalog product and one of its variations with values the user entered, and builds a
 * SELNOZOItem from them. Fixed data comes from the product and the variation. The angle and the
 * three sizes come from the entered values when present, otherwise from defaults. Product and
 * Variation must be set first, and Variation.DefaultSize needs at least three entries.
 */
using LandaTo.Core.Extensions;
using LandaTo.Models;
using System.Collections.Generic;
using System.Linq;

namespace LandaTo.Core.Models
{
    public class SELNOZOListViewItem
    {
        public string Name { get; set; }
        public Product Product { get; set; }
        public ProductVariation Variation { get; set; }
        public List<KeyValuePair<string, object>> Values { get; set; }

        public SELNOZOItem GetSELNOZOItem()
        {
            // New items always start at line order "1". The angle falls back to 90 and each size
            // falls back to its matching DefaultSize slot, so if no "SizeB" was entered, B takes
            // DefaultSize[1].
            return new SELNOZOItem
            {
                Angle = GetValue("Angle", 90),
                Conductive = Product.Conductive,
                Connection = Product.Connection,
                Direction = Product.Direction,
                LineOrder = "1",
                Max = Variation.MaxSize.ToSELNOZOSize(),
                Min = Variation.MinSize.ToSELNOZOSize(),
                Name = Product.Name,
                NeutralSideRotation = Product.NeutralSideRotation,
                OrderCode = Variation.OrderCode,
                Price = Variation.Price,
                PriceUnit = Variation.PriceUnit,
                Rotation = Product.Rotation,
                Serie = Product.Serie,
                Size = new SELNOZOSize(GetValue("SizeA", Variation.DefaultSize[0]), GetValue("SizeB", Variation.DefaultSize[1]), GetValue("SizeC", Variation.DefaultSize[2])),
                StockCode = Variation.StockCode,
                Stream = Variation.Stream,
                Type = Product.Type,
                Unit = Product.Unit,
                Weight = Variation.Weight
            };
        }

        private double GetValue(string key, double defaultValue)
        {
            // A null list or an absent key returns defaultValue here, before Values.GetValue is
            // called.
            if (Values == null || !Values.Any(c => c.Key == key))
                return defaultValue;

            return Values.GetValue(key, defaultValue);
        }
    }
}
