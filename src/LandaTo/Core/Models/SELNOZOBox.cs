/*
 * Holds three axis directions that describe an item's orientation and converts them to and from
 * AutoCAD matrices. Rotate turns all three axes about one direction. GetRotationMatrix puts extra
 * X, Y and Z rotations in front of the box's own matrix.
 */
using Autodesk.AutoCAD.Geometry;

namespace LandaTo.Core.Models
{
    /// <summary>
    /// The axes of an item's coordinate system; as a matrix each axis is a row.
    /// </summary>
    public class SELNOZOBox
    {
        /// <summary>
        /// Each access asks SELNOZOArxUtil again for the named box; nothing is cached here.
        /// </summary>
        public static SELNOZOBox Z => SELNOZOArxUtil.GetMainboxByDirection("Z");
        public static SELNOZOBox Zn => SELNOZOArxUtil.GetMainboxByDirection("Zn");

        public SELNOZOPoint3d XAxis { get; set; }
        public SELNOZOPoint3d YAxis { get; set; }
        public SELNOZOPoint3d ZAxis { get; set; }

        public SELNOZOBox()
            : this(new Point3d(1, 0, 0), new Point3d(0, 1, 0), new Point3d(0, 0, 1))
        {
        }

        public SELNOZOBox(Point3d x, Point3d y, Point3d z)
        {
            XAxis = new SELNOZOPoint3d(x);
            YAxis = new SELNOZOPoint3d(y);
            ZAxis = new SELNOZOPoint3d(z);
        }

        /// <summary>
        /// Reads a 16-value row-major 4x4 matrix and keeps the first three entries of the first
        /// three rows; translation and the last row are dropped. For example, the identity matrix
        /// gives the default unit axes.
        /// </summary>
        public SELNOZOBox(double[] matrix)
            : this(new Point3d(matrix[0], matrix[1], matrix[2]), new Point3d(matrix[4], matrix[5], matrix[6]), new Point3d(matrix[8], matrix[9], matrix[10]))
        {
        }

        public void Rotate(Point3d origin, Point3d axis, double degrees)
        {
            // Only the vector from origin to axis matters, so origin sets the rotation direction,
            // not a center. The center is the world origin because the stored axes are directions,
            // not positions. Degrees are converted to radians first.
            var rotation = Matrix3d.Rotation(SELNOZOArxUtil.DegreeToRadian(degrees), origin.GetVectorTo(axis), Point3d.Origin);
            // ToPoint3d(1) keeps the components unscaled before they are rotated.
            XAxis = new SELNOZOPoint3d(XAxis.ToPoint3d(1).TransformBy(rotation));
            YAxis = new SELNOZOPoint3d(YAxis.ToPoint3d(1).TransformBy(rotation));
            ZAxis = new SELNOZOPoint3d(ZAxis.ToPoint3d(1).TransformBy(rotation));
        }

        public Matrix3d GetRotationMatrix(double xDegrees = 0, double yDegrees = 0, double zDegrees = 0)
        {
            // When the product is applied to points, the rightmost factor acts first, so the box's
            // own matrix is applied, then the Z, Y and X rotations. With all three angles at zero
            // the result equals ToMatrix3d.
            return Matrix3d.Rotation(SELNOZOArxUtil.DegreeToRadian(xDegrees), Vector3d.XAxis, Point3d.Origin)
                * Matrix3d.Rotation(SELNOZOArxUtil.DegreeToRadian(yDegrees), Vector3d.YAxis, Point3d.Origin)
                * Matrix3d.Rotation(SELNOZOArxUtil.DegreeToRadian(zDegrees), Vector3d.ZAxis, Point3d.Origin)
                * ToMatrix3d();
        }

        public Matrix3d ToMatrix3d()
        {
            // Each axis becomes one row with zero translation, the same layout the double[]
            // constructor reads back.
            return new Matrix3d(new double[] { XAxis.X, XAxis.Y, XAxis.Z, 0, YAxis.X, YAxis.Y, YAxis.Z, 0, ZAxis.X, ZAxis.Y, ZAxis.Z, 0, 0, 0, 0, 1 });
        }

        public override string ToString()
        {
            return string.Format("{0};{1};{2}", XAxis, YAxis, ZAxis);
        }
    }
}
