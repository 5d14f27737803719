/*
 * Bridges AutoCAD geometry (Point3d, Point3dCollection, Polyline3d, Matrix3d) and the SELNOZO
 * model types, and maps catalog Product records to a SELNOZOItem and that item to a
 * ProjectProduct. Point helpers treat Point3d as a vector for offsets, lengths and dot products.
 * Matrix helpers read the 4×4 transform row by row to get translation, rotation about Z and
 * per-axis scale, or to strip scale. The methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using LandaTo.Models;
using LandaTo.Core.Models;
using LandaTo.Models.Enums;

namespace LandaTo.Core.Extensions
{
    public static class SELNOZOExtension
    {
        /// <summary>
        /// Rounds with Convert.ToInt32, so halves go to the even integer (2.5 → 2, 3.5 → 4); NaN or
        /// values outside int range throw and return 0.
        /// </summary>
        public static int ToInt(this double num)
        {
            try
            {
                return Convert.ToInt32(num);
            }
            catch
            {
                return 0;
            }
        }

        public static List<Point3d> ToList(this Point3dCollection collection)
        {
            var vertices = new List<Point3d>();
            for (int i = 0; i < collection.Count; i++)
            {
                vertices.Add(collection[i]);
            }
            return vertices;
        }

        public static List<SELNOZOPoint3d> ToSELNOZOList(this Point3dCollection collection)
        {
            var vertices = new List<SELNOZOPoint3d>();
            for (int i = 0; i < collection.Count; i++)
            {
                vertices.Add(new SELNOZOPoint3d(collection[i]));
            }
            return vertices;
        }

        public static List<SELNOZOPoint3d> ToSELNOZOList(this Polyline3d poly)
        {
            var vertices = new List<SELNOZOPoint3d>();
            // Reads each vertex position inside a transaction on the polyline's own database, so
            // the polyline must belong to a database. The transaction is disposed without Commit,
            // which suffices for read-only access.
            using (var tr = poly.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in poly)
                {
                    var item = (PolylineVertex3d)tr.GetObject(id, OpenMode.ForRead);
                    vertices.Add(new SELNOZOPoint3d(item.Position));
                }
            }
            return vertices;
        }

        public static Point3dCollection ToCollection(this List<SELNOZOPoint3d> points)
        {
            var collection = new Point3dCollection();
            foreach (var point in points)
            {
                collection.Add(point.ToPoint3d(1));
            }
            return collection;
        }

        public static Point3dCollection ToPoint3dCollection(this SELNOZOBox box)
        {
            // The collection holds the box's X, Y and Z axes in that order, with no origin point.
            var collection = new Point3dCollection();
            collection.Add(box.XAxis.ToPoint3d(1));
            collection.Add(box.YAxis.ToPoint3d(1));
            collection.Add(box.ZAxis.ToPoint3d(1));
            return collection;
        }

        public static ProjectProduct ToProjectProduct(this SELNOZOItem item, int itemOrderNo)
        {
            // Box and Position are stored as their ToString text, and each Size component goes
            // through ToInt, so fractional sizes are rounded and unconvertible ones become 0.
            var p = new ProjectProduct()
            {
                OrderCode = item.OrderCode,
                StockCode = item.StockCode,
                Type = item.Type,
                Name = item.Name,
                Angle = item.Angle,
                Box = item.ObjectBox.ToString(),
                Serie = item.Serie,
                Conductive = item.Conductive,
                Note = item.Note,
                LineName = item.LineName,
                Connection = item.Connection,
                Position = item.StartPoint.ToString(),
                Price = item.Price,
                PriceUnit = item.PriceUnit,
                Size = item.Size.ToArray().Select(c => c.ToInt()).ToArray(),
                Stream = item.Stream,
                Weight = item.Weight,
                Unit = item.Unit,
                OrderNo = itemOrderNo
            };
            return p;
        }

        public static SELNOZOItem GetSELNOZOItem(this List<Product> list, ProductSeries serie, ProductConductives conductive, ProductTypes type, ProductRotation rotation, int stream)
        {
            // When nothing matches, an empty SELNOZOItem is returned rather than null.
            var p = new SELNOZOItem();
            // Takes the first product matching series, rotation, conductive and type that has a
            // variation for the requested stream, then the first such variation. Rotation is only
            // a filter and is not copied into the item.
            var prd = list.FirstOrDefault(c => c.Serie == serie && c.Rotation == rotation && c.Conductive == conductive && c.Type == type && c.Variations.Any(d => d.Stream == stream));
            if (prd != null)
            {
                var v = prd.Variations.FirstOrDefault(c => c.Stream == stream);
                if (v != null)
                {
                    // Size, Min and Max read the first three entries of each variation's arrays,
                    // so shorter arrays throw.
                    p = new SELNOZOItem
                    {
                        Serie = prd.Serie,
                        Conductive = prd.Conductive,
                        Stream = v.Stream,
                        Name = prd.Name,
                        OrderCode = v.OrderCode,
                        Price = v.Price,
                        StockCode = v.StockCode,
                        Type = prd.Type,
                        Weight = v.Weight,
                        PriceUnit = v.PriceUnit,
                        Unit = prd.Unit,
                        Size = v.DefaultSize.ToSELNOZOSize(),
                        Min = v.MinSize.ToSELNOZOSize(),
                        Max = v.MaxSize.ToSELNOZOSize()
                    };
                }
            }
            return p;
        }

        /// <summary>
        /// Returns p1 relative to p0 as the componentwise difference, not scaled to unit length;
        /// e.g. (5,7,1) from (2,3,1) gives (3,4,0).
        /// </summary>
        public static Point3d Normalize(this Point3d p1, Point3d p0)
        {
            return new Point3d(p1.X - p0.X, p1.Y - p0.Y, p1.Z - p0.Z);
        }

        public static SELNOZOBox ToSELNOZOBox(this Matrix3d matrix)
        {
            return new SELNOZOBox(matrix.ToArray());
        }

        public static SELNOZOSize ToSELNOZOSize(this int[] size)
        {
            return new SELNOZOSize(size[0], size[1], size[2]);
        }

        public static SELNOZOPoint3d ToSELNOZOPoint(this Point3d point)
        {
            return new SELNOZOPoint3d(point.X, point.Y, point.Z);
        }

        public static Point3d AddPointTo(this Point3d p1, Point3d p2)
        {
            return new Point3d(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
        }

        /// <summary>
        /// Moves p1 along the box's X axis by distance times that axis, so the step equals distance
        /// only when the axis has unit length. For example, axis (0,1,0) and distance 50 take
        /// (10,0,0) to (10,50,0). The Y and Z variants below do the same with their axes.
        /// </summary>
        public static Point3d AddDistanceToBoxX(this Point3d p1, SELNOZOBox box, double distance)
        {
            var f = p1.X + (box.XAxis.X * distance);
            var g = p1.Y + (box.XAxis.Y * distance);
            var h = p1.Z + (box.XAxis.Z * distance);
            return new Point3d(f, g, h);
        }

        public static Point3d AddDistanceToBoxY(this Point3d p1, SELNOZOBox box, double distance)
        {
            var f = p1.X + (box.YAxis.X * distance);
            var g = p1.Y + (box.YAxis.Y * distance);
            var h = p1.Z + (box.YAxis.Z * distance);
            return new Point3d(f, g, h);
        }

        public static Point3d AddDistanceToBoxZ(this Point3d p1, SELNOZOBox box, double distance)
        {
            var f = p1.X + (box.ZAxis.X * distance);
            var g = p1.Y + (box.ZAxis.Y * distance);
            var h = p1.Z + (box.ZAxis.Z * distance);
            return new Point3d(f, g, h);
        }

        /// <summary>
        /// Euclidean distance rounded with Convert.ToInt32; e.g. (0,0,0) to (3,4,0) gives 5. A
        /// result beyond int range throws OverflowException.
        /// </summary>
        public static int Distance(this Point3d line1, Point3d line2)
        {
            return Convert.ToInt32(Math.Sqrt(Math.Pow(line1.X - line2.X, 2) + Math.Pow(line1.Y - line2.Y, 2) + Math.Pow(line1.Z - line2.Z, 2)));
        }

        /// <summary>
        /// Length of the point taken as a vector from the origin.
        /// </summary>
        public static double SelfDistance(this Point3d line1)
        {
            return Math.Sqrt(Math.Pow(line1.X, 2) + Math.Pow(line1.Y, 2) + Math.Pow(line1.Z, 2));
        }

        /// <summary>
        /// Dot product of the two points taken as vectors.
        /// </summary>
        public static double Scalar(this Point3d line1, Point3d line2)
        {
            return (line1.X * line2.X) + (line1.Y * line2.Y) + (line1.Z * line2.Z);
        }

        /// <summary>
        /// Angle is in radians and measured in the XY plane, and Z is kept. For example, angle π/2
        /// and distance 10 from (0,0,5) give about (0,10,5).
        /// </summary>
        public static Point3d PolarPoint(this Point3d basepoint, double angle, double distance)
        {
            return new Point3d(basepoint.X + distance * Math.Cos(angle), basepoint.Y + distance * Math.Sin(angle), basepoint.Z);
        }

        /// <summary>
        /// Reads ToArray row by row, the same layout RemoveScaling uses, so the fourth entry of
        /// each of the first three rows is the translation.
        /// </summary>
        public static Point3d Point(this Matrix3d matrix)
        {
            var m = matrix.ToArray();

            var row1 = new double[] { m[0], m[1], m[2], m[3] };
            var row2 = new double[] { m[4], m[5], m[6], m[7] };
            var row3 = new double[] { m[8], m[9], m[10], m[11] };
            var row4 = new double[] { m[12], m[13], m[14], m[15] };
            return new Point3d(row1[3], row2[3], row3[3]);
        }

        /// <summary>
        /// Angle of the transformed X axis in the XY plane, Atan2(m[4], m[0]), in radians within
        /// (−π, π]. A 90° turn about Z has m[0]=0 and m[4]=1 and gives π/2.
        /// </summary>
        public static double Rotation(this Matrix3d matrix)
        {
            var m = matrix.ToArray();

            var row1 = new double[] { m[0], m[1], m[2], m[3] };
            var row2 = new double[] { m[4], m[5], m[6], m[7] };
            var row3 = new double[] { m[8], m[9], m[10], m[11] };
            var row4 = new double[] { m[12], m[13], m[14], m[15] };

            return Math.Atan2(row2[0], row1[0]);
        }

        /// <summary>
        /// Assumes rotation only about Z: dividing the diagonal entries m[0] and m[5] by cos θ
        /// undoes that rotation, while Z scale is read directly from m[10]. For example, no
        /// rotation with scales 2 and 3 gives [2, 3, m[10]]. As θ nears ±90°, the divisor cos θ
        /// nears zero.
        /// </summary>
        public static double[] ScaleXYZ(this Matrix3d matrix)
        {
            var m = matrix.ToArray();

            var row1 = new double[] { m[0], m[1], m[2], m[3] };
            var row2 = new double[] { m[4], m[5], m[6], m[7] };
            var row3 = new double[] { m[8], m[9], m[10], m[11] };
            var row4 = new double[] { m[12], m[13], m[14], m[15] };

            var radians = Math.Atan2(row2[0], row1[0]);

            var scaleX = row1[0] / Math.Cos(radians);
            var scaleY = row2[1] / Math.Cos(radians);
            var scaleZ = row3[2];
            return new double[] { scaleX, scaleY, scaleZ };
        }

        /// <summary>
        /// Normalizes each of the first three columns to unit length and rebuilds the matrix with
        /// the original translation column and bottom row, removing scale while keeping rotation
        /// and position. For example, a column (2,0,0) becomes (1,0,0).
        /// </summary>
        public static Matrix3d RemoveScaling(this Matrix3d matrix)
        {
            var l = new List<Vector3d>();
            for (int i = 0; i < 3; i++)
            {
                var v = new Vector3d(matrix[0, i], matrix[1, i], matrix[2, i]);
                v = v.GetNormal();
                l.Add(v);
            }

            var newMatrix = new Matrix3d(new double[] { l[0].X, l[1].X, l[2].X, matrix[0, 3],
                                                        l[0].Y, l[1].Y, l[2].Y, matrix[1, 3],
                                                        l[0].Z, l[1].Z, l[2].Z, matrix[2, 3],
                                                        matrix[3, 0], matrix[3, 1], matrix[3, 2], matrix[3, 3]});
            return newMatrix;
        }

        /// <summary>
        /// Same result as RemoveScaling, but read from the flat ToArray values, where indices 0, 4,
        /// 8 form the first column and 3, 7, 11 the translation.
        /// </summary>
        public static Matrix3d RemoveScaling2(this Matrix3d matrix)
        {
            var m = matrix.ToArray();
            var l = new List<Vector3d>()
            {
                new Vector3d(m[0], m[4], m[8]).GetNormal(),
                new Vector3d(m[1], m[5], m[9]).GetNormal(),
                new Vector3d(m[2], m[6], m[10]).GetNormal(),
            };

            var newMatrix = new Matrix3d(new double[] { l[0].X, l[1].X, l[2].X, m[3],
                                                        l[0].Y, l[1].Y, l[2].Y, m[7],
                                                        l[0].Z, l[1].Z, l[2].Z, m[11],
                                                        m[12], m[13], m[14], m[15]});
            return newMatrix;
        }
    }
}
