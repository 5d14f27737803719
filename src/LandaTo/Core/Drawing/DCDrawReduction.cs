/*
 * Builds one AutoCAD block for a run that changes from one profile to another. It takes a top bar
 * of length Size.A in the FromStream profile and a bar of length Size.B in the item's Stream
 * profile, with a padded red box at the joint, and unites them into one solid. Each cross-section
 * is read from a series and height DXF file when one exists, or is otherwise made as a plain width
 * by height region. The block also holds a leader label, a vector polyline and the connection text
 * for the run's end point. It is then rotated and placed like the other drawn pieces.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using LandaTo.Core.Settings;
using LandaTo.Core.Models;
using LandaTo.Models.Enums;
using System;

namespace LandaTo.Core.Drawing
{
    public class DCDrawReduction
    {
        private SELNOZOArxManager arxManager;
        private SELNOZOItem Item;
        private SELNOZOBox Box;
        private Point3d Point;
        private bool IsLast = false;
        /// <summary>
        /// Stream of the top bar, passed to GetProfileSize in place of the item's own Stream; 0 by
        /// default.
        /// </summary>
        private int FromStream = 0;

        public DCDrawReduction(SELNOZOItem item, SELNOZOBox box, Point3d point, int fromStream = 0, bool isLast = false)
        {
            arxManager = new SELNOZOArxManager();

            Item = item;
            Box = box;
            Point = point;
            IsLast = isLast;
            FromStream = fromStream;
        }

        public ObjectId Draw()
        {
            //For NP10-5, horizontal position
            if (Item.Serie == ProductSeries.GS)
            {
                // For GS, both lengths become half of Size.A: with A = 400, B is set to 200 and
                // then A to 200. The values are written back into the caller's Item, so each Draw
                // on the same item halves them again.
                Item.Size.B = Item.Size.A / 2;
                Item.Size.A = Item.Size.B;
            }

            //Top busbar*********************
            var topSide = SELNOZOSettings.GetProfileSize(Item.Serie, Item.Conductive, FromStream);
            // The file name is the profile height under a folder named by the lower-case series,
            // e.g. Data\Regions\gs\<height>.dxf.
            var topPath = string.Format("Data\\Regions\\{0}\\{1}.dxf", Item.Serie.ToString().ToLower(), topSide.Height);

            Region topRegion;

            if (SELNOZOSettings.CheckFileExist(topPath))
            {
                topRegion = arxManager.ImportAs<Region>(topPath);
            }
            else
            {
                topRegion = arxManager.CreateRegion(topSide.Width, topSide.Height);
            }

            // GS and GGD sections are turned 180 degrees when Connection is false; sections of
            // other series are never turned.
            if (Item.Serie == ProductSeries.GS && Item.Connection == false)
            {
                topRegion.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180d));
            }
            else if (Item.Serie == ProductSeries.GGD && Item.Connection == false)
            {
                topRegion.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180d));
            }

            //Neutral busbar*****************
            var neutralSide = SELNOZOSettings.GetProfileSize(Item.Serie, Item.Conductive, Item.Stream);
            var neutralPath = string.Format("Data\\Regions\\{0}\\{1}.dxf", Item.Serie.ToString().ToLower(), neutralSide.Height);
            Region neutralRegion;

            if (SELNOZOSettings.CheckFileExist(neutralPath))
            {
                neutralRegion = arxManager.ImportAs<Region>(neutralPath);
            }
            else
            {
                neutralRegion = arxManager.CreateRegion(neutralSide.Width, neutralSide.Height);
            }

            if (Item.Serie == ProductSeries.GS && Item.Connection == false)
            {
                neutralRegion.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180d));
            }
            else if (Item.Serie == ProductSeries.GGD && Item.Connection == false)
            {
                neutralRegion.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180d));
            }

            //Path to apply extrude
            var topCollection = new Point3dCollection(new Point3d[] { new Point3d(0, 0, 0), new Point3d(0, 0, Item.Size.A) });

            var topPoly = new Polyline3d(Poly3dType.SimplePoly, topCollection, false);

            var topBar = arxManager.ExtrudeAlongPath(topRegion, topPoly);

            var bottomCollection = new Point3dCollection(new Point3d[] { new Point3d(0, 0, 0), new Point3d(0, 0, Item.Size.B) });

            var bottomPoly = new Polyline3d(Poly3dType.SimplePoly, bottomCollection, false);

            var bottomBar = arxManager.ExtrudeAlongPath(neutralRegion, bottomPoly);

            //Displacement for parent box************************************************************************
            Point3d displacementPoint;

            // The neutral bar is centred under the top bar along the axis where the profiles
            // differ: X for GS, Y otherwise. A top width of 200 and a neutral width of 150 give an
            // X shift of 25.
            if (Item.Serie == ProductSeries.GS)
            {
                displacementPoint = new Point3d((topSide.Width - neutralSide.Width) / 2, 0, Item.Size.A);
            }
            else
            {
                displacementPoint = new Point3d(0, (topSide.Height - neutralSide.Height) / 2, Item.Size.A);
            }

            // The end point (shift X, shift Y, A + B) is the far end of the whole run and is used
            // by the connection text and the vector polyline.
            var displacementCollection = new Point3dCollection(new Point3d[] { new Point3d(0, 0, 0), new Point3d(displacementPoint.X, displacementPoint.Y, Item.Size.A + Item.Size.B) });

            //Moving to axis that most big
            bottomBar.TransformBy(Matrix3d.Displacement(Point3d.Origin.GetVectorTo(displacementPoint)));

            //Box that represents parent area of busbar
            double bw, bh, bl;
            Point3d bp;

            // The box is half the run long. With A = B = 200 it is 200 long, and centred at z 200
            // it spans 100..300 of the 0..400 run.
            bl = (Item.Size.A + Item.Size.B) / 2;

            // The box is sized 50 over the top profile only when the top is at least as large in
            // both width and height. Otherwise it is sized over the neutral profile and centred at
            // the joint point (shift, z A).
            if (topSide.Width >= neutralSide.Width && topSide.Height >= neutralSide.Height)
            {
                bw = topSide.Width + 50d;
                bh = topSide.Height + 50d;
                bp = new Point3d(0, 0, bl);
            }
            else
            {
                bw = neutralSide.Width + 50d;
                bh = neutralSide.Height + 50d;
                bp = displacementPoint;
            }

            //resizable box topside and neutral side
            var actualWidth = Item.Serie == ProductSeries.GS ? bh : bw;

            var box = new Solid3d();

            box.CreateBox(bw, bh, bl);
            box.ColorIndex = 1;

            box.TransformBy(Matrix3d.Displacement(Point3d.Origin.GetVectorTo(bp)));

            // After both unions, bottomBar is the single solid that holds the two bars and the
            // box.
            bottomBar.BooleanOperation(BooleanOperationType.BoolUnite, topBar);
            bottomBar.BooleanOperation(BooleanOperationType.BoolUnite, box);

            //Setting connection text***********************************
            var connectionText = arxManager.GetConnectionText(Item, neutralSide, new SELNOZOPointsAndBox()
            {
                Box = new SELNOZOBox(),
                Collection = displacementCollection
            });

            //Setting leader text***************************************
            var leader = new MText();
            leader.SetDatabaseDefaults();
            leader.Location = Point3d.Origin;
            leader.Contents = arxManager.GetLeaderContent(Item);
            leader.TextHeight = 25d;

            // Both labels end up 150 below the joint at z Size.A. GS labels are turned about X and
            // then Y and offset in y, while other series are turned only about Y and offset in x.
            if (Item.Serie == ProductSeries.GS)
            {
                var rotationMatrixLeader = Matrix3d.Rotation(Math.PI / 2, Vector3d.XAxis, Point3d.Origin);

                leader.TransformBy(rotationMatrixLeader);

                rotationMatrixLeader = Matrix3d.Rotation(-Math.PI / 2, Vector3d.YAxis, Point3d.Origin);

                leader.TransformBy(rotationMatrixLeader);

                var vectorLeader = Point3d.Origin.GetVectorTo(new Point3d(-55d, -(actualWidth / 2), Item.Size.A - 150d));

                leader.TransformBy(Matrix3d.Displacement(vectorLeader));
            }
            else
            {
                var rotationMatrixLeader = Matrix3d.Rotation(-Math.PI / 2, Vector3d.YAxis, Point3d.Origin);

                leader.TransformBy(rotationMatrixLeader);

                var vectorLeader = Point3d.Origin.GetVectorTo(new Point3d(-actualWidth / 2, 55d, Item.Size.A - 150d));

                leader.TransformBy(Matrix3d.Displacement(vectorLeader));
            }

            // The vector polyline is built from a new default box and the run's end point, not
            // from SELNOZOBox.Z as the other pieces use.
            var vectorLine = arxManager.CreateVectorPoly(new SELNOZOBox(), displacementCollection[displacementCollection.Count - 1]);

            var dbobjectCollection = new DBObjectCollection();

            dbobjectCollection.Add(vectorLine);
            dbobjectCollection.Add(leader);
            dbobjectCollection.Add(bottomBar);

            // Each connection text object is cast to DBObject and added alongside the solid.
            foreach (var item in connectionText)
            {
                dbobjectCollection.Add((DBObject)item);
            }

            ObjectId blockId = ObjectId.Null;

            try
            {
                blockId = arxManager.CreateBlock(Item, dbobjectCollection, "SELNOZOBlock");

                //for NP7-N, PN line to face
                if (Item.NeutralSideRotation > 0d)
                {
                    arxManager.Rotate3d(blockId, Point3d.Origin, Vector3d.ZAxis, Item.NeutralSideRotation);
                }

                var matrix1 = SELNOZOBox.Z.ToMatrix3d().Inverse();
                var matrix2 = Box.ToMatrix3d().Inverse();
                // A last piece that is not an EndCap is aligned with its source origin at the top
                // bar's end (0, 0, Size.A), so that point lands on Point with Box's Z axis
                // reversed. All other pieces take Box's inverse rotation and move from the origin
                // to Point.
                if (IsLast && Item.Type != ProductTypes.EndCap)
                {
                    arxManager.TransformEntity(blockId, Matrix3d.AlignCoordinateSystem(topCollection[topCollection.Count - 1], matrix1.CoordinateSystem3d.Xaxis, matrix1.CoordinateSystem3d.Yaxis, matrix1.CoordinateSystem3d.Zaxis, Point, matrix2.CoordinateSystem3d.Xaxis, matrix2.CoordinateSystem3d.Yaxis, matrix2.CoordinateSystem3d.Zaxis.Negate()));
                }
                else
                {
                    arxManager.TransformEntity(blockId, Box.GetRotationMatrix(0d, 0d, 0d).Inverse());
                    if (Point != Point3d.Origin)
                    {
                        arxManager.Move(blockId, Point3d.Origin, Point);
                    }
                }
            }
            catch
            {
                throw;
            }

            return blockId;
        }
    }
}
