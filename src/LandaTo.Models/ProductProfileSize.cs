/*
 * Profile width and height for one combination of series, conductor material and stream value, the
 * two-dimensional counterpart of ProductBoxSize; its only constructor requires every value.
 */
using LandaTo.Models.Enums;

namespace LandaTo.Models
{
    public class ProductProfileSize
    {
        public ProductSeries Serie { get; set; }
        public ProductConductives Conductive { get; set; }
        public int Stream { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public ProductProfileSize(ProductSeries serie, ProductConductives conductive, int stream, double width, double height)
        {
            Serie = serie;
            Conductive = conductive;
            Stream = stream;
            Width = width;
            Height = height;
        }
    }
}
