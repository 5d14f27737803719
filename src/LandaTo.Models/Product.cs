/*
 * Catalogue entry for one product kind, classified by series, material, type, direction and
 * rotation, with its orderable variations; ProjectProduct.ShowSpecialPrice searches those
 * variations by order and stock code.
 */
using System;
using System.Collections.Generic;
using LandaTo.Models.Enums;

namespace LandaTo.Models
{
    public class Product
    {
        public string Id { get; set; }
        public ProductSeries Serie { get; set; }
        public ProductConductives Conductive { get; set; }
        public ProductTypes Type { get; set; }
        public ProductDirection Direction { get; set; }
        public ProductRotation Rotation { get; set; }
        public string Unit { get; set; }
        public bool Connection { get; set; }
        public string Name { get; set; }
        public List<ProductVariation> Variations { get; set; }
        public double NeutralSideRotation { get; set; }

        public Product()
        {
            // Starts empty rather than null, so Any and FirstOrDefault over it work before data is
            // loaded.
            Variations = new List<ProductVariation>();
        }
    }
}
