/*
 * Builds the point paths and axis frames used to lay out bent products in AutoCAD coordinates, and
 * reads bends back out of drawn points. GetLineDirectionByTwoPoints names the main direction
 * between two points, and GetMainboxByDirection turns that name into a right-handed three-axis
 * frame. The GetPolyPoints overloads take such a frame and walk A units along its Z axis, then B
 * units along a leg tilted by the bend angle toward one of four named axes, then C units along Z
 * again. GetRotationAxis produces those same four axis names from a series, direction and
 * rotation. GetRotation and GetAngleFromPoints measure the angle at the middle of three points.
 * ProductSizeCorrection shifts leg lengths A and B by half the profile height or width.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using LandaTo.Core.Extensions;

namespace LandaTo.Core
{
    public static class SELNOZOArxUtil
    {
        /// <summary>
        /// Çizeceğimiz poligonun pointlerini verir.
        /// 1. point her zaman sıfır noktasından başlar.
        /// 2. point A mesafesi kadar Z ekseni yukarı
        /// 3. point B mesafesi kadar angle değişkenindeki derece kadar Xn , Y , X , Yn eksenine doğru eğilir.
        /// 4.point C mesafesi kadar Z ekseni yukarı
        /// Geriye bu 4 point listesini döndürür.
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <param name="C"></param>
        /// <param name="angle"></param>
        /// <param name="rotationAxis"></param>
        /// <returns></returns>
        public static Point3dCollection GetPolyPoints(int A, int B = 0, int C = 0,int angle = 90, string rotationAxis = "Xn")
        {
            Point3dCollection pColl = new Point3dCollection();
            // ll holds the X, Y and Z axes as three consecutive triples; here it is the identity,
            // so the path is built in world axes.
            double[] ll = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            // This is how far the bent leg tilts away from a right angle to A. An angle of 90
            // gives 0, 135 gives π/4, and 180 gives π/2, where the leg carries straight on along
            // Z.
            double rotationAngle = Math.PI / 180 * ( angle - 90 );
            Point3d p1 = Point3d.Origin;
            pColl.Add(p1);
            // The first leg runs A along the Z axis (ll[6..8]), so A = 100 gives p2 = (0,0,100).
            Point3d p2 = new Point3d(A * ll[6] + p1.X, A * ll[7] + p1.Y, A*ll[8] + p1.Z);
            pColl.Add(p2);
            double pp3X = 0;
            double pp3Y = 0;
            double pp3Z = 0;
            // Without a B leg there is no third point, and the path is only the origin, p2 and
            // possibly the C point.
            if (B > 0)
            {
                // Each case adds cos(rotationAngle)·B along ±X or ±Y and sin(rotationAngle)·B
                // along Z. A name matching no case leaves pp3 at zero, so p3 is then the origin.
                switch (rotationAxis)
                {
                    // Example with A = 100 and B = 50: angle 90 gives p3 = (-50,0,100), and angle
                    // 135 gives about (-35.36,0,135.36).
                    case "Xn":
                        pp3X = -Math.Cos(rotationAngle) * B * ll[0] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = -Math.Cos(rotationAngle) * B * ll[1] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = -Math.Cos(rotationAngle) * B * ll[2] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        break;
                    case "Y":
                        pp3X = Math.Cos(rotationAngle) * B * ll[3] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = Math.Cos(rotationAngle) * B * ll[4] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = Math.Cos(rotationAngle) * B * ll[5] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        break;
                    case "X":
                        pp3X = Math.Cos(rotationAngle) * B * ll[0] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = Math.Cos(rotationAngle) * B * ll[1] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = Math.Cos(rotationAngle) * B * ll[2] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        break;
                    case "Yn":
                        pp3X = -Math.Cos(rotationAngle) * B * ll[3] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = -Math.Cos(rotationAngle) * B * ll[4] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = -Math.Cos(rotationAngle) * B * ll[5] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        break;
                }
                Point3d p3 = new Point3d(pp3X,pp3Y,pp3Z);
                pColl.Add(p3);
            }
            if (C > 0)
            {
                // p4 is offset from the pp3 values rather than from p2. When B is 0 these are
                // still zero, so p4 lands at (0,0,C).
                var pp4X = C * ll[6] + pp3X;
                var pp4Y = C * ll[7] + pp3Y;
                var pp4Z = C * ll[8] + pp3Z;
                Point3d p4 = new Point3d(pp4X, pp4Y, pp4Z);
                pColl.Add(p4);
            }
            return pColl;
        }

        /// <summary>
        /// Builds the same path in the axes of the given box and also returns a box. That box's
        /// axes get a rotation of 180 − angle when the bent leg is the last one.
        /// </summary>
        public static Models.SELNOZOPointsAndBox GetPolyPoints(Models.SELNOZOBox box, int A, int B = 0, int C = 0, int angle = 90, string rotationAxis = "Xn")
        {
            Models.SELNOZOPointsAndBox result = new Models.SELNOZOPointsAndBox();
            Point3dCollection pColl = new Point3dCollection();
            // Only nbox is passed to Rotate below; box supplies the axis values.
            Models.SELNOZOBox nbox = new Models.SELNOZOBox() { XAxis = box.XAxis, YAxis = box.YAxis, ZAxis = box.ZAxis };
            // Indices 0–2 are XAxis, 3–5 YAxis and 6–8 ZAxis. A therefore runs along ZAxis, and B
            // mixes ZAxis with the X or Y axis the case picks.
            double[] ll = { box.XAxis.X, box.XAxis.Y, box.XAxis.Z, box.YAxis.X, box.YAxis.Y, box.YAxis.Z, box.ZAxis.X, box.ZAxis.Y, box.ZAxis.Z };
            double rotationAngle = Math.PI / 180 * (angle - 90);
            Point3d p1 = Point3d.Origin;
            pColl.Add(p1);
            Point3d p2 = new Point3d(A * ll[6] + p1.X, A * ll[7] + p1.Y, A * ll[8] + p1.Z);
            pColl.Add(p2);
            double pp3X = 0;
            double pp3Y = 0;
            double pp3Z = 0;
            if (B > 0)
            {
                switch (rotationAxis)
                {
                    // Because default shares this case, an unlisted axis name is treated as Xn
                    // here, unlike the world-axis overload.
                    case "Xn":
                    default:
                        pp3X = -Math.Cos(rotationAngle) * B * ll[0] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = -Math.Cos(rotationAngle) * B * ll[1] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = -Math.Cos(rotationAngle) * B * ll[2] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        // The rotation happens only when C is 0 and B > 0. 180 − angle gives 90
                        // for a right angle, 45 for 135 and 0 for 180. The second point is the
                        // negated Y axis here, the negated X axis for Y, the Y axis for X and the
                        // X axis for Yn.
                        if (C == 0)
                            nbox.Rotate(Point3d.Origin, new Point3d(-ll[3], -ll[4], -ll[5]), 180 - angle);
                        break;
                    case "Y":
                        pp3X = Math.Cos(rotationAngle) * B * ll[3] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = Math.Cos(rotationAngle) * B * ll[4] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = Math.Cos(rotationAngle) * B * ll[5] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        if (C == 0)
                            nbox.Rotate(Point3d.Origin, new Point3d(-ll[0], -ll[1], -ll[2]), 180 - angle);
                        break;
                    case "X":
                        pp3X = Math.Cos(rotationAngle) * B * ll[0] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = Math.Cos(rotationAngle) * B * ll[1] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = Math.Cos(rotationAngle) * B * ll[2] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        if (C == 0)
                            nbox.Rotate(Point3d.Origin, new Point3d(ll[3], ll[4], ll[5]), 180 - angle);
                        break;
                    case "Yn":
                        pp3X = -Math.Cos(rotationAngle) * B * ll[3] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = -Math.Cos(rotationAngle) * B * ll[4] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = -Math.Cos(rotationAngle) * B * ll[5] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        if (C == 0)
                            nbox.Rotate(Point3d.Origin, new Point3d(ll[0],ll[1],ll[2]), 180 - angle);
                        break;
                }

                Point3d p3 = new Point3d(pp3X, pp3Y, pp3Z);
                pColl.Add(p3);
            }
            if (C > 0)
            {
                var pp4X = C * ll[6] + pp3X;
                var pp4Y = C * ll[7] + pp3Y;
                var pp4Z = C * ll[8] + pp3Z;
                Point3d p4 = new Point3d(pp4X, pp4Y, pp4Z);
                pColl.Add(p4);
            }
            // nbox holds the box's axes unchanged unless B > 0 and C == 0.
            result.Box = nbox;
            result.Collection = pColl;
            return result;
        }


        /// <summary>
        /// Same path as the box overload, but it starts at startPoint and takes double lengths and
        /// angle, so fractional values are kept.
        /// </summary>
        public static Models.SELNOZOPointsAndBox GetPolyPointsFromPoint(Models.SELNOZOBox box, Point3d startPoint, double A, double B = 0, double C = 0, double angle = 90, string rotationAxis = "Xn")
        {
            Models.SELNOZOPointsAndBox result = new Models.SELNOZOPointsAndBox();
            Point3dCollection pColl = new Point3dCollection();
            Models.SELNOZOBox nbox = new Models.SELNOZOBox() { XAxis = box.XAxis, YAxis = box.YAxis, ZAxis = box.ZAxis };
            double[] ll = { box.XAxis.X, box.XAxis.Y, box.XAxis.Z, box.YAxis.X, box.YAxis.Y, box.YAxis.Z, box.ZAxis.X, box.ZAxis.Y, box.ZAxis.Z };
            double rotationAngle = Math.PI / 180 * (angle - 90);
            pColl.Add(startPoint);
            // The start point shifts every following point, because p2 and then p3 are built on
            // it.
            Point3d p2 = new Point3d(A * ll[6] + startPoint.X, A * ll[7] + startPoint.Y, A * ll[8] + startPoint.Z);
            pColl.Add(p2);
            double pp3X = 0;
            double pp3Y = 0;
            double pp3Z = 0;
            if (B > 0)
            {
                switch (rotationAxis)
                {
                    case "Xn":
                    default:
                        pp3X = -Math.Cos(rotationAngle) * B * ll[0] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = -Math.Cos(rotationAngle) * B * ll[1] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = -Math.Cos(rotationAngle) * B * ll[2] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        // Rotate still pivots at Point3d.Origin, not at startPoint, and the axis
                        // point comes from ToPoint3d on the box axis.
                        if (C == 0)
                            nbox.Rotate(Point3d.Origin, box.YAxis.ToPoint3d(-1), 180 - angle);
                        break;
                    case "Y":
                        pp3X = Math.Cos(rotationAngle) * B * ll[3] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = Math.Cos(rotationAngle) * B * ll[4] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = Math.Cos(rotationAngle) * B * ll[5] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        if (C == 0)
                            nbox.Rotate(Point3d.Origin, box.XAxis.ToPoint3d(-1), 180 - angle);
                        break;
                    case "X":
                        pp3X = Math.Cos(rotationAngle) * B * ll[0] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = Math.Cos(rotationAngle) * B * ll[1] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = Math.Cos(rotationAngle) * B * ll[2] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        if (C == 0)
                            nbox.Rotate(Point3d.Origin, box.YAxis.ToPoint3d(1), 180 - angle);
                        break;
                    case "Yn":
                        pp3X = -Math.Cos(rotationAngle) * B * ll[3] + Math.Sin(rotationAngle) * B * ll[6] + p2.X;
                        pp3Y = -Math.Cos(rotationAngle) * B * ll[4] + Math.Sin(rotationAngle) * B * ll[7] + p2.Y;
                        pp3Z = -Math.Cos(rotationAngle) * B * ll[5] + Math.Sin(rotationAngle) * B * ll[8] + p2.Z;
                        if (C == 0)
                            nbox.Rotate(Point3d.Origin, box.XAxis.ToPoint3d(1), 180 - angle);
                        break;
                }

                Point3d p3 = new Point3d(pp3X, pp3Y, pp3Z);
                pColl.Add(p3);
            }
            if (C > 0)
            {
                // With B > 0, pp3 carries startPoint through p2. With B == 0 it stays zero, so p4
                // sits C along ZAxis from the world origin instead of from startPoint.
                var pp4X = C * ll[6] + pp3X;
                var pp4Y = C * ll[7] + pp3Y;
                var pp4Z = C * ll[8] + pp3Z;
                Point3d p4 = new Point3d(pp4X, pp4Y, pp4Z);
                pColl.Add(p4);
            }
            result.Box = nbox;
            result.Collection = pColl;
            return result;
        }

        public static Models.SELNOZOBox GetMainBoxCoordinatesFromTwoPoint(Point3d p1, Point3d p2)
        {
            // Chains the two steps: the direction name between p1 and p2 selects the frame.
            return GetMainboxByDirection(GetLineDirectionByTwoPoints(p1, p2));
        }

        /// <summary>
        /// Each case returns three unit points, and the third is the unit vector of the named
        /// direction. In every case the third equals the cross product of the first two, so each
        /// frame is right-handed. "Z" and any other string fall through to the world axes.
        /// </summary>
        public static Models.SELNOZOBox GetMainboxByDirection(string direction)
        {
            switch (direction)
            {
                case "X":
                    return new Models.SELNOZOBox(
                           new Point3d(0, 0, -1),
                           new Point3d(0, 1, 0),
                           new Point3d(1, 0, 0));
                case "Xn":
                    return new Models.SELNOZOBox(
                            new Point3d(0, 0, 1),
                            new Point3d(0, 1, 0),
                            new Point3d(-1, 0, 0));
                case "Y":
                    return new Models.SELNOZOBox(
                               new Point3d(1, 0, 0),
                               new Point3d(0, 0, -1),
                               new Point3d(0, 1, 0));
                case "Yn":
                    return new Models.SELNOZOBox(
                               new Point3d(1, 0, 0),
                               new Point3d(0, 0, 1),
                               new Point3d(0, -1, 0));
                case "Zn":
                    return new Models.SELNOZOBox(
                           new Point3d(1, 0, 0),
                           new Point3d(0, -1, 0),
                           new Point3d(0, 0, -1));
                default:
                    return new Models.SELNOZOBox(
                           new Point3d(1, 0, 0),
                           new Point3d(0, 1, 0),
                           new Point3d(0, 0, 1));
            }
        }

        /// <summary>
        /// The tests run X, then Y, then Z, and each later match overwrites the earlier one, so Z
        /// outranks Y and Y outranks X. (0,0,0)→(5,3,0) gives "Y" although X changes more,
        /// (0,0,0)→(5,3,-1) gives "Zn", and identical points give "Z". The comparisons are exact,
        /// with no tolerance.
        /// </summary>
        public static string GetLineDirectionByTwoPoints(Point3d p1, Point3d p2)
        {
            string dir = "Z";
            if (p2.X > p1.X)
                dir = "X";
            else if (p2.X < p1.X)
                dir = "Xn";
            if (p2.Y > p1.Y)
                dir = "Y";
            else if (p2.Y < p1.Y)
                dir = "Yn";
            if (p2.Z > p1.Z)
                dir = "Z";
            else if (p2.Z < p1.Z)
                dir = "Zn";
            return dir;
        }
        /// <summary>
        /// Oluşan elbowun mainbox değeri
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="line3"></param>
        /// <param name="mainBox"></param>
        /// <returns></returns>
        public static Models.SELNOZOLineRotation GetRotation(Point3d line1, Point3d line2, Point3d line3, Models.SELNOZOBox mainBox)
        {
            Models.SELNOZOLineRotation result = new Models.SELNOZOLineRotation();
            // Dot product of the two legs, both measured from the middle point line2.
            double vectorValue = ((line1.X - line2.X) * (line3.X - line2.X)) + ((line1.Y - line2.Y) * (line3.Y - line2.Y)) + ((line1.Z - line2.Z) * (line3.Z - line2.Z));
            // Dividing by both leg lengths leaves the cosine of the bend. If line2 coincides with
            // either other point this is 0/0, and Angle ends up NaN.
            vectorValue /= line1.Distance(line2) * line2.Distance(line3);
            // atan(−x/√(1−x²)) + π/2 equals acos(x). x = 0 gives π/2, x = −1 gives atan(+∞) + π/2
            // = π, and x = 1 gives 0.
            vectorValue = Math.Atan(-vectorValue / Math.Sqrt(-vectorValue * vectorValue + 1)) + 2 * Math.Atan(1);
            vectorValue = Math.Round(vectorValue * 180 / Math.PI, 2);
            // A result of 0 arises when line3 runs back along line1. It is reported as 180, the
            // same value as a straight run.
            if (vectorValue == 0)
                vectorValue = 180;
            result.Angle = vectorValue;
            // The Scalar result is rounded to a whole number, so anything from −0.5 to 0.5 counts
            // as zero. The bend is then taken as Horizontal; otherwise it is Vertical.
            if (Math.Round(mainBox.XAxis.ToPoint3d(1).Scalar(new Point3d(line3.X - line2.X, line3.Y - line2.Y, line3.Z - line2.Z))) == 0)
            {
                Point3d pp1 = new Point3d(line3.X - line2.X, line3.Y - line2.Y, line3.Z - line2.Z);
                Point3d pp2 = new Point3d(pp1.X + mainBox.YAxis.X, pp1.Y + mainBox.YAxis.Y, pp1.Z + mainBox.YAxis.Z);
                // Left when adding the box's Y axis to the outgoing leg raises SelfDistance; Right
                // otherwise, ties included.
                if (pp1.SelfDistance() < pp2.SelfDistance())
                {
                    result.Direction = LandaTo.Models.Enums.ProductDirection.Horizontal;
                    result.Rotation = LandaTo.Models.Enums.ProductRotation.Left;
                }
                else
                {
                    result.Direction = LandaTo.Models.Enums.ProductDirection.Horizontal;
                    result.Rotation = LandaTo.Models.Enums.ProductRotation.Right;
                }
            }
            else
            {
                Point3d pp1 = new Point3d(line3.X - line2.X, line3.Y - line2.Y, line3.Z - line2.Z);
                Point3d pp2 = new Point3d(pp1.X + mainBox.XAxis.X, pp1.Y + mainBox.XAxis.Y, pp1.Z + mainBox.XAxis.Z);
                // The test here is reversed and uses the X axis: Left when adding it lowers
                // SelfDistance, Right otherwise, ties included.
                if (pp1.SelfDistance() > pp2.SelfDistance())
                {
                    result.Direction = LandaTo.Models.Enums.ProductDirection.Vertical;
                    result.Rotation = LandaTo.Models.Enums.ProductRotation.Left;
                }
                else
                {
                    result.Direction = LandaTo.Models.Enums.ProductDirection.Vertical;
                    result.Rotation = LandaTo.Models.Enums.ProductRotation.Right;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a new size with A and B adjusted for the profile. C is copied as is, and product
        /// types outside the switch get an unchanged copy.
        /// </summary>
        public static Models.SELNOZOSize ProductSizeCorrection(LandaTo.Models.Enums.ProductTypes pType, LandaTo.Models.ProductProfileSize profileSize , Models.SELNOZOSize size, double angle = 90)
        {
            Models.SELNOZOSize result = new Models.SELNOZOSize();
            result.A = size.A;
            result.B = size.B;
            result.C = size.C;
            // Horizontal types use half the profile height, vertical types half the width.
            double correctionValueBeforeAngle = profileSize.Height / 2;
            double correctionValueBeforeAngle2 = profileSize.Width / 2;
            if (angle > 90)
            {
                // The triangle angle is 90 − angle/2 degrees. For angle 135 that is 22.5°, with
                // tan ≈ 0.4142, so half a height of 100 shrinks from 50 to about 20.71. At 90 the
                // tangent would be 1, and angles of 90 or below keep the plain half.
                var correctionTriangleAngle = (180 - ((angle / 2) + 90)) * (Math.PI / 180);
                correctionValueBeforeAngle = Math.Tan(correctionTriangleAngle) * correctionValueBeforeAngle;
                correctionValueBeforeAngle2 = Math.Tan(correctionTriangleAngle) * correctionValueBeforeAngle2;
            }
            // Elbows, panel transformers and offsets subtract the correction from A and B. T types
            // halve A and add the correction to B, so A = 400, B = 200 with height 100 at 90°
            // become 200 and 250.
            switch (pType)
            {
                case LandaTo.Models.Enums.ProductTypes.HorizontalElbow:
                case LandaTo.Models.Enums.ProductTypes.HorizontalPanelTransformer:
                    result.A = size.A - correctionValueBeforeAngle;
                    result.B = size.B - correctionValueBeforeAngle;
                    break;
                case LandaTo.Models.Enums.ProductTypes.VerticalElbow:
                case LandaTo.Models.Enums.ProductTypes.VerticalPanelTransformer:
                    result.A = size.A - correctionValueBeforeAngle2;
                    result.B = size.B - correctionValueBeforeAngle2;
                    break;
                case LandaTo.Models.Enums.ProductTypes.HorizontalT:
                    result.A = size.A / 2;
                    result.B = size.B + correctionValueBeforeAngle;
                    break;
                case LandaTo.Models.Enums.ProductTypes.VerticalT:
                    result.A = size.A / 2;
                    result.B = size.B + correctionValueBeforeAngle2;
                    break;
                case LandaTo.Models.Enums.ProductTypes.HorizontalOffset:
                    result.A = size.A - correctionValueBeforeAngle;
                    result.B = size.B - correctionValueBeforeAngle;
                    result.C = size.C;
                    break;
                case LandaTo.Models.Enums.ProductTypes.VerticalOffset:
                    result.A = size.A - correctionValueBeforeAngle2;
                    result.B = size.B - correctionValueBeforeAngle2;
                    result.C = size.C;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns one of the four axis names that the GetPolyPoints overloads switch on.
        /// </summary>
        public static string GetRotationAxis(LandaTo.Models.Enums.ProductSeries serie, LandaTo.Models.Enums.ProductDirection direction, LandaTo.Models.Enums.ProductRotation rotation)
        {
            // "X" remains for any rotation other than Left or Right, such as Flat, and for any
            // direction other than the two handled.
            string result = "X";

            // For GS the horizontal mapping is swapped compared with other series (Left gives Yn,
            // not Y); the vertical mapping is the same for both.
            if (serie == LandaTo.Models.Enums.ProductSeries.GS)
            {
                switch (direction)
                {
                    case LandaTo.Models.Enums.ProductDirection.Horizontal:
                        switch (rotation)
                        {
                            case LandaTo.Models.Enums.ProductRotation.Left:
                                result = "Yn";
                                break;
                            case LandaTo.Models.Enums.ProductRotation.Right:
                                result = "Y";
                                break;
                        }
                        break;
                    case LandaTo.Models.Enums.ProductDirection.Vertical:
                        switch (rotation)
                        {
                            case LandaTo.Models.Enums.ProductRotation.Left:
                                result = "Xn";
                                break;
                            case LandaTo.Models.Enums.ProductRotation.Right:
                                result = "X";
                                break;
                        }
                        break;
                }
                return result;
            }
            switch (direction)
            {
                case LandaTo.Models.Enums.ProductDirection.Horizontal:
                    switch (rotation)
                    {
                        case LandaTo.Models.Enums.ProductRotation.Left:
                            result = "Y";
                            break;
                        case LandaTo.Models.Enums.ProductRotation.Right:
                            result = "Yn";
                            break;
                    }
                    break;
                case LandaTo.Models.Enums.ProductDirection.Vertical:
                    switch (rotation)
                    {
                        case LandaTo.Models.Enums.ProductRotation.Left:
                            result = "Xn";
                            break;
                        case LandaTo.Models.Enums.ProductRotation.Right:
                            result = "X";
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same angle calculation and 0→180 rule as in GetRotation, without the direction and
        /// rotation analysis.
        /// </summary>
        public static double GetAngleFromPoints(Point3d line1, Point3d line2, Point3d line3)
        {
            double vectorValue = ((line1.X - line2.X) * (line3.X - line2.X)) + ((line1.Y - line2.Y) * (line3.Y - line2.Y)) + ((line1.Z - line2.Z) * (line3.Z - line2.Z));
            vectorValue /= line1.Distance(line2) * line2.Distance(line3);
            vectorValue = Math.Atan(-vectorValue / Math.Sqrt(-vectorValue * vectorValue + 1)) + 2 * Math.Atan(1);
            vectorValue = Math.Round(vectorValue * 180 / Math.PI, 2);
            if (vectorValue == 0)
                vectorValue = 180;
            return vectorValue;
        }

        public static double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }

        /// <summary>
        /// Inverse of RadianToDegree; 90 degrees gives π/2 ≈ 1.5708.
        /// </summary>
        public static double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }
    }
}
