// Stand-in for the drawing service's catalog: products and prices built from the compact table below.
using LandaTo.Models;
using LandaTo.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using static LandaTo.Models.Enums.ProductTypes;

namespace DrawingService
{
    public static class Catalog
    {
        // The streams of SELNOZOSettings.GetStreams for each serie and conductive.
        static readonly (ProductSeries Serie, ProductConductives Conductive, int[] Streams)[] Lines =
        {
            (ProductSeries.GS, ProductConductives.Copper, new[] { 400, 500, 630, 800, 1000, 1250, 1600, 2000, 2500, 3200, 4000, 5000, 6300 }),
            (ProductSeries.GS, ProductConductives.Aluminic, new[] { 400, 500, 630, 800, 1000, 1250, 1600, 2000, 2500, 3200, 4000, 5000, 6300 }),
            (ProductSeries.GGD, ProductConductives.Copper, new[] { 160, 250, 315, 400, 500, 630, 800, 1000 }),
            (ProductSeries.GGD, ProductConductives.Aluminic, new[] { 160, 250, 315, 400, 500, 630, 800 })
        };

        // Sizes in mm: A default/min/max, B default/min/max, C default/min/max. Types not listed (EndCap, FireBarrier,
        // JointSet) have no size. Elbow legs exceed half the highest profile (GS 6300: 1020 mm).
        static readonly (ProductTypes[] Types, int[] Size)[] Sizes =
        {
            (new[] { StandardLength, StandardLengthBoltOn }, new[] { 3000, 3000, 3000, 0, 0, 0, 0, 0, 0 }),
            (new[] { NonStandardLength, NonStandardLengthBoltOn }, new[] { 1500, 300, 2999, 0, 0, 0, 0, 0, 0 }),
            (new[] { HorizontalElbow, VerticalElbow, HorizontalPanelTransformer, VerticalPanelTransformer }, new[] { 600, 600, 1600, 600, 600, 1600, 0, 0, 0 }),
            (new[] { HorizontalOffset, VerticalOffset }, new[] { 600, 600, 1600, 600, 600, 1600, 300, 150, 1000 }),
            (new[] { HorizontalT, VerticalT }, new[] { 1200, 1200, 2400, 1200, 1200, 2400, 0, 0, 0 }),
            (new[] { Reduction }, new[] { 1000, 500, 2000, 1000, 500, 2000, 0, 0, 0 }),
            (new[] { HorizontalExpansion, VerticalExpansion, MechanicalExpansion, Transposition, FlexibleBars }, new[] { 1000, 1000, 1000, 0, 0, 0, 0, 0, 0 }),
            (new[] { CastResinTransformer, FeedUnit, PluginTapOffBox }, new[] { 500, 500, 500, 0, 0, 0, 0, 0, 0 }),
            (new[] { CenterFeedUnit }, new[] { 500, 500, 500, 500, 500, 500, 0, 0, 0 }),
            (new[] { PanelTransformer, BoltOnTapOffBox }, new[] { 500, 300, 1500, 0, 0, 0, 0, 0, 0 })
        };

        // Come Left and Right; every other type is Flat.
        static readonly ProductTypes[] Turning = { HorizontalElbow, VerticalElbow, HorizontalOffset, VerticalOffset, HorizontalPanelTransformer, VerticalPanelTransformer };

        // Start items that end a line must differ in Connection from the line's first item (SELNOZOPlugin's
        // "youCannotAddThisProduct"): feed units are true, transformers and flexible bars false.
        static readonly ProductTypes[] NotConnected = { CastResinTransformer, PanelTransformer, FlexibleBars };

        static List<Product> products;

        public static List<Product> Products => products ?? (products = Build());

        public static List<ProductPrice> Prices => Products.SelectMany(p => p.Variations).Select(v => new ProductPrice
        {
            Code = v.OrderCode,
            OrderCode = v.OrderCode,
            StockCode = v.StockCode,
            Weight = v.Weight,
            Price = v.Price
        }).ToList();

        static List<Product> Build()
        {
            var list = new List<Product>();
            foreach (var line in Lines)
            {
                foreach (ProductTypes type in Enum.GetValues(typeof(ProductTypes)))
                {
                    var rotations = Turning.Contains(type) ? new[] { ProductRotation.Left, ProductRotation.Right } : new[] { ProductRotation.Flat };
                    var size = Sizes.Where(s => s.Types.Contains(type)).Select(s => s.Size).FirstOrDefault() ?? new int[9];
                    foreach (var rotation in rotations)
                    {
                        var name = type.ToString();
                        var product = new Product
                        {
                            Id = (list.Count + 1).ToString(),
                            Serie = line.Serie,
                            Conductive = line.Conductive,
                            Type = type,
                            Direction = name.StartsWith("Horizontal") ? ProductDirection.Horizontal : name.StartsWith("Vertical") ? ProductDirection.Vertical : ProductDirection.Flat,
                            Rotation = rotation,
                            Unit = name.Contains("Length") ? "MT" : "PCS",
                            Connection = !NotConnected.Contains(type),
                            Name = string.Format("{0} {1} {2}{3}", line.Serie, line.Conductive, name, rotation == ProductRotation.Flat ? "" : " " + rotation)
                        };
                        foreach (var stream in line.Streams)
                        {
                            product.Variations.Add(new ProductVariation
                            {
                                OrderCode = string.Format("{0}-{1}-{2:D2}{3}-{4}", line.Serie, line.Conductive == ProductConductives.Copper ? "CU" : "AL", (int)type, rotation.ToString()[0], stream),
                                StockCode = string.Format("{0}{1}{2:D2}{3}{4:D4}", (int)line.Serie, (int)line.Conductive, (int)type, (int)rotation, stream),
                                Stream = stream,
                                DefaultSize = new[] { size[0], size[3], size[6] },
                                MinSize = new[] { size[1], size[4], size[7] },
                                MaxSize = new[] { size[2], size[5], size[8] },
                                Weight = Math.Round(stream / 100m + (int)type, 2),
                                Price = stream / 2m + 10m * ((int)type + 1),
                                PriceUnit = "EUR"
                            });
                        }
                        list.Add(product);
                    }
                }
            }
            return list;
        }
    }
}
