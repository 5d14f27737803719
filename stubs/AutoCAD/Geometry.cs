// Stand-in for AutoCAD's .NET API (Autodesk.AutoCAD.Geometry), written from the plug-in's calls: real 3D math.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Point3d Origin => new Point3d(0, 0, 0);

        public Point3d TransformBy(Matrix3d m)
        {
            var a = m.Values;
            return new Point3d(a[0] * X + a[1] * Y + a[2] * Z + a[3],
                               a[4] * X + a[5] * Y + a[6] * Z + a[7],
                               a[8] * X + a[9] * Y + a[10] * Z + a[11]);
        }

        public Vector3d GetVectorTo(Point3d p) => new Vector3d(p.X - X, p.Y - Y, p.Z - Z);

        public double DistanceTo(Point3d p) => GetVectorTo(p).Length;

        /// <summary>
        /// Add is internal in this stub, while AutoCAD's Point3d.Add is public.
        /// </summary>
        internal Point3d Add(Vector3d v) => new Point3d(X + v.X, Y + v.Y, Z + v.Z);

        public static bool operator ==(Point3d a, Point3d b) => a.DistanceTo(b) <= 1e-10;

        public static bool operator !=(Point3d a, Point3d b) => !(a == b);

        public override bool Equals(object obj) => obj is Point3d p && this == p;

        public override int GetHashCode() => Math.Round(X, 6).GetHashCode() ^ Math.Round(Y, 6).GetHashCode() * 7 ^ Math.Round(Z, 6).GetHashCode() * 13;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);

        /// <summary>
        /// Length, DotProduct, TransformBy and MultiplyBy are internal in this stub, while
        /// AutoCAD's Vector3d exposes all four as public members.
        /// </summary>
        internal double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        internal double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;

        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);

        public Vector3d GetNormal()
        {
            var l = Length;
            return l == 0 ? this : new Vector3d(X / l, Y / l, Z / l);
        }

        public Vector3d Negate() => new Vector3d(-X, -Y, -Z);

        internal Vector3d TransformBy(Matrix3d m)
        {
            var a = m.Values;
            return new Vector3d(a[0] * X + a[1] * Y + a[2] * Z, a[4] * X + a[5] * Y + a[6] * Z, a[8] * X + a[9] * Y + a[10] * Z);
        }

        public static Vector3d operator -(Vector3d v) => v.Negate();

        internal Vector3d MultiplyBy(double s) => new Vector3d(X * s, Y * s, Z * s);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }

    public struct CoordinateSystem3d
    {
        internal CoordinateSystem3d(Point3d origin, Vector3d x, Vector3d y, Vector3d z)
        {
            Origin = origin;
            Xaxis = x;
            Yaxis = y;
            Zaxis = z;
        }

        /// <summary>
        /// Origin is internal in this stub, while AutoCAD's CoordinateSystem3d.Origin is public.
        /// </summary>
        internal Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
        public Vector3d Zaxis { get; }
    }

    // A 4x4 matrix that transforms column vectors (p' = M p), kept in row-major order.
    public struct Matrix3d
    {
        private readonly double[] values;

        public Matrix3d(double[] data)
        {
            if (data == null || data.Length != 16)
                throw new ArgumentException("A Matrix3d needs 16 values.");
            values = (double[])data.Clone();
        }

        internal double[] Values => values ?? IdentityValues;

        private static double[] IdentityValues => new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

        public static Matrix3d Identity => new Matrix3d(IdentityValues);

        public double this[int row, int column] => Values[row * 4 + column];

        public double[] ToArray() => (double[])Values.Clone();

        public CoordinateSystem3d CoordinateSystem3d
        {
            get
            {
                var a = Values;
                return new CoordinateSystem3d(new Point3d(a[3], a[7], a[11]), new Vector3d(a[0], a[4], a[8]),
                    new Vector3d(a[1], a[5], a[9]), new Vector3d(a[2], a[6], a[10]));
            }
        }

        public static Matrix3d operator *(Matrix3d left, Matrix3d right)
        {
            double[] a = left.Values, b = right.Values, r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += a[i * 4 + k] * b[k * 4 + j];
            return new Matrix3d(r);
        }

        public Matrix3d Inverse()
        {
            double[] m = ToArray(), inv = IdentityValues;
            for (int c = 0; c < 4; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < 4; r++)
                    if (Math.Abs(m[r * 4 + c]) > Math.Abs(m[pivot * 4 + c]))
                        pivot = r;
                if (Math.Abs(m[pivot * 4 + c]) < 1e-300)
                    throw new InvalidOperationException("The matrix is singular.");
                for (int k = 0; k < 4; k++)
                {
                    Swap(m, c * 4 + k, pivot * 4 + k);
                    Swap(inv, c * 4 + k, pivot * 4 + k);
                }
                double d = m[c * 4 + c];
                for (int k = 0; k < 4; k++)
                {
                    m[c * 4 + k] /= d;
                    inv[c * 4 + k] /= d;
                }
                for (int r = 0; r < 4; r++)
                {
                    double f = m[r * 4 + c];
                    if (r == c || f == 0)
                        continue;
                    for (int k = 0; k < 4; k++)
                    {
                        m[r * 4 + k] -= f * m[c * 4 + k];
                        inv[r * 4 + k] -= f * inv[c * 4 + k];
                    }
                }
            }
            return new Matrix3d(inv);
        }

        private static void Swap(double[] a, int i, int j)
        {
            var t = a[i];
            a[i] = a[j];
            a[j] = t;
        }

        public static Matrix3d Displacement(Vector3d v) => new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });

        // Counter-clockwise rotation by the right-hand rule about an axis through center.
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            var n = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c, x = n.X, y = n.Y, z = n.Z;
            var r = new Matrix3d(new double[]
            {
                t * x * x + c, t * x * y - s * z, t * x * z + s * y, 0,
                t * x * y + s * z, t * y * y + c, t * y * z - s * x, 0,
                t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0,
                0, 0, 0, 1
            });
            var o = Point3d.Origin.GetVectorTo(center);
            return Displacement(o) * r * Displacement(-o);
        }

        private static Matrix3d FromAxes(Point3d origin, Vector3d x, Vector3d y, Vector3d z)
        {
            return new Matrix3d(new double[] { x.X, y.X, z.X, origin.X, x.Y, y.Y, z.Y, origin.Y, x.Z, y.Z, z.Z, origin.Z, 0, 0, 0, 1 });
        }

        // Maps coordinates given in the first system to the same coordinates in the second.
        public static Matrix3d AlignCoordinateSystem(Point3d fromOrigin, Vector3d fromXAxis, Vector3d fromYAxis, Vector3d fromZAxis,
            Point3d toOrigin, Vector3d toXAxis, Vector3d toYAxis, Vector3d toZAxis)
        {
            return FromAxes(toOrigin, toXAxis, toYAxis, toZAxis) * FromAxes(fromOrigin, fromXAxis, fromYAxis, fromZAxis).Inverse();
        }

        public static Matrix3d PlaneToWorld(Plane plane)
        {
            var x = Plane.ArbitraryXAxis(plane.Normal);
            return FromAxes(plane.PointOnPlane, x, plane.Normal.CrossProduct(x).GetNormal(), plane.Normal);
        }

        public static Matrix3d WorldToPlane(Plane plane) => PlaneToWorld(plane).Inverse();
    }

    public class Plane
    {
        public Plane(Point3d origin, Vector3d normal)
        {
            PointOnPlane = origin;
            Normal = normal.GetNormal();
        }

        /// <summary>
        /// PointOnPlane and Normal are internal in this stub, while AutoCAD's Plane exposes both as
        /// public properties.
        /// </summary>
        internal Point3d PointOnPlane { get; }
        internal Vector3d Normal { get; }

        // AutoCAD's arbitrary axis algorithm.
        internal static Vector3d ArbitraryXAxis(Vector3d n)
        {
            var basis = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? Vector3d.YAxis : Vector3d.ZAxis;
            return basis.CrossProduct(n).GetNormal();
        }
    }

    public class Point3dCollection : IEnumerable
    {
        private readonly List<Point3d> points = new List<Point3d>();

        public Point3dCollection()
        {
        }

        public Point3dCollection(Point3d[] points)
        {
            this.points.AddRange(points);
        }

        public int Count => points.Count;

        public Point3d this[int index] => points[index];

        public int Add(Point3d point)
        {
            points.Add(point);
            return points.Count - 1;
        }

        public IEnumerator GetEnumerator() => points.GetEnumerator();
    }
}
