/*
 * A settable X, Y, Z triple that converts to and from AutoCAD's Point3d. ToPoint3d multiplies each
 * coordinate by the scale, so ToPoint3d(2) on (1,2,3) gives (2,4,6). ToString joins the
 * coordinates with commas.
 */
using Autodesk.AutoCAD.Geometry;

namespace LandaTo.Core.Models
{
    public class SELNOZOPoint3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public SELNOZOPoint3d()
        {
        }

        public SELNOZOPoint3d(Point3d point)
            : this(point.X, point.Y, point.Z)
        {
        }

        public SELNOZOPoint3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point3d ToPoint3d(double scale)
        {
            return new Point3d(X * scale, Y * scale, Z * scale);
        }

        public override string ToString()
        {
            return string.Format("{0},{1},{2}", X, Y, Z);
        }
    }
}
