/*
 * Box dimensions X, Y and Z for one combination of series, conductor material and stream value,
 * all supplied through the only constructor.
 */
using LandaTo.Models.Enums;

namespace LandaTo.Models
{
    public class ProductBoxSize
    {
        public ProductSeries Serie { get; set; }
        public ProductConductives Conductive { get; set; }
        public int Stream { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public ProductBoxSize(ProductSeries serie, ProductConductives conductive, int stream, double x, double y, double z)
        {
            Serie = serie;
            Conductive = conductive;
            Stream = stream;
            X = x;
            Y = y;
            Z = z;
        }
    }
}
