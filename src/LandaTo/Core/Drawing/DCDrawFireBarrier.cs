/*
 * Builds one AutoCAD block from a 700-long red solid box wider than the item's profile, a text
 * label and a vector polyline, then positions that block. Draw pads the profile size by 50 in
 * width and height and builds the box centred on the origin. It turns the label upright and sets
 * it against one face of the padded box. It then passes the objects to CreateBlock and applies the
 * same neutral-side rotation and last-or-not placement used for the other drawn pieces. Construct
 * with the item, box and point, then call Draw.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using LandaTo.Core.Settings;
using LandaTo.Core.Models;
using LandaTo.Models.Enums;
using System;

namespace LandaTo.Core.Drawing
{
    public class DCDrawFireBarrier
    {
        private SELNOZOArxManager arxManager;
        private SELNOZOItem Item;
        private SELNOZOBox Box;
        private Point3d Point;
        private bool IsLast = false;

        public DCDrawFireBarrier(SELNOZOItem item, SELNOZOBox box, Point3d point, bool isLast = false)
        {
            arxManager = new SELNOZOArxManager();

            Item = item;
            Box = box;
            Point = point;
            IsLast = isLast;
        }

        public ObjectId Draw()
        {
            // The profile comes from the item's own stream and sets both the box size and the
            // label offset.
            var topSide = SELNOZOSettings.GetProfileSize(Item.Serie, Item.Conductive, Item.Stream);

            // The box is 25 larger than the profile on every side; a 200 by 100 profile gives a
            // 250 by 150 box.
            double boxWidth = topSide.Width + 50d, boxHeight = topSide.Height + 50d;
            // With position 0 the displacement below is zero, so the box stays centred on the
            // origin and spans z -350..350.
            double boxLength = 700d, position = 0d;

            var topBar = new Solid3d();

            if (Item.Serie == ProductSeries.GS)
            {
                topBar.CreateBox(boxWidth, boxHeight, boxLength);
            }
            else
            {
                topBar.CreateBox(boxWidth, boxHeight, boxLength);
            }

            topBar.ColorIndex = 1;

            //Neutral left
            var heightPosition = Point3d.Origin.GetVectorTo(new Point3d(0, 0, position));

            topBar.TransformBy(Matrix3d.Displacement(heightPosition));

            //Setting leader
            var leader = new MText();
            leader.SetDatabaseDefaults();
            leader.Location = Point3d.Origin;
            leader.Contents = arxManager.GetLeaderContent(Item);
            leader.TextHeight = 25d;

            // Every series gets the same upright turn about X; only the offset chosen next differs
            // by series.
            var rotationMatrixLeader = Matrix3d.Rotation(Math.PI / 2, Vector3d.XAxis, Point3d.Origin);

            leader.TransformBy(rotationMatrixLeader);

            Vector3d vectorLeader;

            // The lateral offset is half the padded box size on that axis. For example, a Width of
            // 200 gives -(100 + 25) = -125, which puts the label on the box face. GS uses Width
            // and other series use Height, and every label sits at x -55 and z 10.
            if (Item.Serie == ProductSeries.GS)
            {
                vectorLeader = Point3d.Origin.GetVectorTo(new Point3d(-55d, -(topSide.Width / 2 + 25), 10d));
            }
            else
            {
                vectorLeader = Point3d.Origin.GetVectorTo(new Point3d(-55d, -(topSide.Height / 2 + 25), 10d));
            }

            leader.TransformBy(Matrix3d.Displacement(vectorLeader));

            var vectorStartPoint = arxManager.CreateVectorPoly(SELNOZOBox.Z, Point3d.Origin);

            var parentCollection = new DBObjectCollection();

            parentCollection.Add(vectorStartPoint);
            parentCollection.Add(leader);
            parentCollection.Add(topBar);

            ObjectId blockId = ObjectId.Null;

            try
            {
                blockId = arxManager.CreateBlock(Item, parentCollection, "SELNOZOBlockEx_FireBarrier");

                // A zero or negative NeutralSideRotation skips the turn about Z through the
                // origin.
                if (Item.NeutralSideRotation > 0d)
                {
                    arxManager.Rotate3d(blockId, Point3d.Origin, Vector3d.ZAxis, Item.NeutralSideRotation);
                }

                var matrix1 = SELNOZOBox.Z.ToMatrix3d().Inverse();
                var matrix2 = Box.ToMatrix3d().Inverse();
                // Last pieces are aligned from the SELNOZOBox.Z frame onto Box's frame at Point
                // with a reversed Z axis. Others take Box's inverse rotation and then a move to
                // Point unless Point is the origin.
                if (IsLast)
                {
                    arxManager.TransformEntity(blockId, Matrix3d.AlignCoordinateSystem(Point3d.Origin, matrix1.CoordinateSystem3d.Xaxis, matrix1.CoordinateSystem3d.Yaxis, matrix1.CoordinateSystem3d.Zaxis, Point, matrix2.CoordinateSystem3d.Xaxis, matrix2.CoordinateSystem3d.Yaxis, matrix2.CoordinateSystem3d.Zaxis.Negate()));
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
