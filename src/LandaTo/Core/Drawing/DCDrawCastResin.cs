/*
 * Builds one cast-resin segment as a single block. A profile section, chosen by the item's series,
 * conductive and stream settings, is extruded along a straight Z path of length Size.A. It is
 * grouped with leader texts, a polyline, connection texts and, when a matching DXF file exists, a
 * text block. Draw creates the block at the origin, applies the neutral-side rotation, then places
 * it at Point: aligned to Box for the last segment, or by a plain move otherwise.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Models.Enums;

namespace LandaTo.Core.Drawing
{
    public class DCDrawCastResin
    {
        SELNOZOArxManager arxManager;
        SELNOZOItem Item;
        SELNOZOBox Box;
        Point3d Point;
        /// <summary>
        /// IsLast flips the text block end for end and switches final placement from a move to an
        /// axis alignment with Box.
        /// </summary>
        bool IsLast;

        public DCDrawCastResin(SELNOZOItem item, SELNOZOBox box, Point3d point, bool isLast = false)
        {
            arxManager = new SELNOZOArxManager();
            Item = item;
            Box = box;
            Point = point;
            IsLast = isLast;
        }

        public ObjectId Draw()
        {
            var Profile = SELNOZOSettings.GetProfileSize(Item.Serie, Item.Conductive, Item.Stream);
            // The region file is named by the lower-case series and the profile height, e.g.
            // series GS with height 100 gives Data\Regions\gs\100.dxf.
            string cImagePath = string.Format("Data\\Regions\\{0}\\{1}.dxf", Item.Serie.ToString().ToLower(), Profile.Height);

            Region c;
            // A region file takes precedence; without one the section comes from CreateRegion with
            // the profile width and height.
            if (SELNOZOSettings.CheckFileExist(cImagePath))
            {
                c = arxManager.ImportAs<Region>(cImagePath);
            }
            else
            {
                c = arxManager.CreateRegion(Profile.Width, Profile.Height);
            }

            // GS and GGD sections without a connection are turned 180 degrees about Z; other
            // series and connected items keep their loaded orientation.
            if (Item.Serie == ProductSeries.GS && !Item.Connection)
            {
                c.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            }
            else if (Item.Serie == ProductSeries.GGD && !Item.Connection)
            {
                c.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            }

            DBObject textRef = null;
            string textImagePath = string.Format("Data\\Regions\\{0}\\C{1}-{2}.dxf", Item.Serie.ToString().ToLower(), Profile.Height, Item.Rotation.ToString());

            if (SELNOZOSettings.CheckFileExist(textImagePath))
            {
                BlockReference blocRef = arxManager.ImportAs<BlockReference>(textImagePath);

                // For the last segment the text is turned half a turn about Z, then about the Y
                // axis through (0,0,A/2), which maps height z to A - z: with A = 500, text at z =
                // 0 ends at z = 500.
                if (IsLast)
                {
                    blocRef.TransformBy(Matrix3d.Rotation(System.Math.PI, Vector3d.ZAxis, Point3d.Origin));
                    blocRef.TransformBy(Matrix3d.Rotation(System.Math.PI, Vector3d.YAxis, new Point3d(0, 0, Item.Size.A / 2)));
                }


                textRef = blocRef;
            }

            // The solid's length equals Size.A; the path's last point is reused for the polyline
            // and for aligning the last segment.
            Point3dCollection vectorCollection = new Point3dCollection(new Point3d[]
                    {
                        new Point3d(0.0,0.0,0),
                        new Point3d(0.0,0.0,Item.Size.A)
                    }
                );
            Polyline3d path = new Polyline3d(Poly3dType.SimplePoly, vectorCollection, false);
            Solid3d solid = arxManager.ExtrudeAlongPath(c, path);

            var collection = arxManager.GetConnectionText(Item, Profile, new SELNOZOPointsAndBox() { Box = new SELNOZOBox(), Collection = vectorCollection });
            var mTextList = arxManager.GetLeaderTexts(Item, Profile);
            var poly = arxManager.CreateVectorPoly(new SELNOZOBox(), vectorCollection[vectorCollection.Count - 1]);

            DBObjectCollection dbCollection = new DBObjectCollection();
            foreach (var item in mTextList)
            {
                dbCollection.Add(item);
            }

            dbCollection.Add(poly);
            dbCollection.Add(solid);

            if (textRef != null)
            {
                dbCollection.Add(textRef);
            }

            foreach (DBObject item in collection)
            {
                dbCollection.Add(item);
            }

            ObjectId id = ObjectId.Null;

            try
            {
                id = arxManager.CreateBlock(Item, dbCollection, "SELNOZOBlock");

                // Rotating about Z through the origin before placement turns the block in its own
                // frame; zero or negative values skip it.
                if (Item.NeutralSideRotation > 0)
                {
                    arxManager.Rotate3d(id, Point3d.Origin, Vector3d.ZAxis, Item.NeutralSideRotation);
                }

                var matrix = new SELNOZOBox().ToMatrix3d();
                var targetMatrix = Box.ToMatrix3d().Inverse();
                // The last segment is aligned so the path end lands on Point, with the default
                // axes mapped onto the inverted Box axes, Y and Z negated; other segments move
                // from the origin to Point, unless Point is the origin.
                if (IsLast)
                {
                    arxManager.TransformEntity(id, Matrix3d.AlignCoordinateSystem(
                                vectorCollection[vectorCollection.Count - 1],
                                matrix.CoordinateSystem3d.Xaxis,
                                matrix.CoordinateSystem3d.Yaxis,
                                matrix.CoordinateSystem3d.Zaxis,
                                Point,
                                targetMatrix.CoordinateSystem3d.Xaxis,
                                targetMatrix.CoordinateSystem3d.Yaxis.Negate(),
                                targetMatrix.CoordinateSystem3d.Zaxis.Negate()
                            )
                        );
                }
                else if (Point != Point3d.Origin)
                {
                    arxManager.Move(id, Point3d.Origin, Point);
                }

            }
            catch
            {
                throw;
            }

            return id;
        }
    }

}
