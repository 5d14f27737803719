/*
 * Holds three dimensions, A, B and C. The two-argument constructor sets C to 0, and ToArray
 * returns the values in A, B, C order.
 */
namespace LandaTo.Core.Models
{
    public class SELNOZOSize
    {
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }

        public SELNOZOSize()
        {
        }

        public SELNOZOSize(double a, double b)
            : this(a, b, 0)
        {
        }

        public SELNOZOSize(double a, double b, double c)
        {
            A = a;
            B = b;
            C = c;
        }

        public double[] ToArray()
        {
            return new double[] { A, B, C };
        }
    }
}
