/*
 * Builds a feed unit as one block and returns its id. A profile region is extruded up the Z axis
 * and a red box of the feed unit size is united into it, giving a single solid. A rotated label,
 * bottom vector polylines and connection dimension texts are gathered with it. Center feed units
 * take their sizes from separate settings, get a path lengthened by Size.B and have the box and
 * label lifted by Size.A. Placement follows one of two paths. A last, non-center unit has its top
 * end aligned to Point with the box axes and a reversed Z. Every other unit is rotated by the
 * inverse box rotation and then moved from the origin to Point.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using LandaTo.Core.Extensions;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Models;
using LandaTo.Models.Enums;

namespace LandaTo.Core.Drawing
{
    public class DCDrawFeedUnit
    {
        private SELNOZOArxManager arxManager;

        private SELNOZOItem Item { get; set; }
        private SELNOZOBox Box { get; set; }
        private Point3d Point { get; set; }
        /// <summary>
        /// Only affects placement: when true and the item is not a center feed unit, the top end is
        /// aligned to Point instead of the origin.
        /// </summary>
        private bool IsLast { get; set; }

        public DCDrawFeedUnit(SELNOZOItem item, SELNOZOBox box, Point3d point, bool isLast = false)
        {
            this.arxManager = new SELNOZOArxManager();

            this.Item = item;
            this.Box = box;
            this.Point = point;
            this.IsLast = isLast;
        }

        public ObjectId Draw()
        {
            #region [Begining Constants & Create Region by Importing From Dxf File]

            // Feed unit sizes are read first and replaced by the center feed unit sizes for that
            // type.
            ProductBoxSize itemSize = SELNOZOSettings.GetFeedUnitSizes(this.Item.Serie, this.Item.Conductive, this.Item.Stream);
            if (this.Item.Type == ProductTypes.CenterFeedUnit)
                itemSize = SELNOZOSettings.GetCenterFeedUnitSizes(this.Item.Serie, this.Item.Conductive, this.Item.Stream);

            // The profile size is looked up separately from the box size and only drives the
            // extruded region and the dimension texts.
            ProductProfileSize profileSize = SELNOZOSettings.GetProfileSize(this.Item.Serie, this.Item.Conductive, this.Item.Stream);

            string path = string.Format("Data\\Regions\\{0}\\{1}.dxf", this.Item.Serie.ToString().ToLower(), profileSize.Height);

            Region region;
            if (SELNOZOSettings.CheckFileExist(path))
            {
                region = this.arxManager.ImportAs<Region>(path);
            }
            else
            {
                region = this.arxManager.CreateRegion(profileSize.Width, profileSize.Height);
            }

            #region [The Being End Of The Product Rotation]

            // When Connection is false, GS and GGD regions are turned by RotationMatrix with
            // (0,0,1) and 180.
            if (this.Item.Serie == ProductSeries.GS && !this.Item.Connection)
            {
                region.TransformBy(this.arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            }
            else if (this.Item.Serie == ProductSeries.GGD && !this.Item.Connection)
            {
                region.TransformBy(this.arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            }

            #endregion [The Being End Of The Product Rotation]

            #endregion [Begining Constants & Create Region by Importing From Dxf File]

            #region [Get Constants From ProductSize]

            double SizeX = itemSize.X;
            double SizeY = itemSize.Y;
            double SizeZ = itemSize.Z;
            // halfSizeZ becomes the Z centre of the united box; CreateBox centres on the origin,
            // so moving it by half the height puts it at 0..SizeZ.
            double halfSizeZ = SizeZ / 2;

            // The label is pushed sideways by half of Y for GS and half of X for other series.
            double pullWidth = this.Item.Serie == ProductSeries.GS ? SizeY : SizeX;

            #endregion [Get Constants From ProductSize]

            // bIndex is the label's Z height, 60 by default.
            double bIndex = 60;
            // The path length is Size.A plus the box height. For example, A=500 and SizeZ=200 give
            // 700. For a center unit with B=300 it becomes 1000, the box centre moves to
            // 100+500=600 (spanning 500..700), and the label height becomes 560.
            double collectionIndex = this.Item.Size.A + SizeZ;
            if (this.Item.Type == ProductTypes.CenterFeedUnit)
            {
                collectionIndex = this.Item.Size.A + SizeZ + this.Item.Size.B;
                halfSizeZ = halfSizeZ + this.Item.Size.A;
                bIndex = bIndex + this.Item.Size.A;
            }

            Point3dCollection connectionCollection = new Point3dCollection(new Point3d[] {
                new Point3d(0, 0, 0),
                new Point3d(0, 0, collectionIndex)
            });

            Polyline3d collectionPoly = new Polyline3d(Poly3dType.SimplePoly, connectionCollection, false);

            Solid3d region3d = this.arxManager.ExtrudeAlongPath(region, collectionPoly);

            #region [CenterHole]

            // This box is united into the extruded solid, so the result is one solid with color
            // index 1 on the box part.
            Solid3d center3d = new Solid3d();
            center3d.CreateBox(SizeX, SizeY, SizeZ);
            center3d.ColorIndex = 1;

            Vector3d centerMove = Point3d.Origin.GetVectorTo(new Point3d(0, 0, halfSizeZ));
            center3d.TransformBy(Matrix3d.Displacement(centerMove));

            region3d.BooleanOperation(BooleanOperationType.BoolUnite, center3d);

            #endregion [CenterHole]

            #region [Get Necessary Dimension Texts And Leader]

            DBObjectCollection dimensionTextsAndLeader = this.arxManager.GetConnectionText(this.Item, profileSize,
                                                new SELNOZOPointsAndBox
                                                {
                                                    Box = new SELNOZOBox(),
                                                    Collection = connectionCollection
                                                });
            // The label starts at the origin with height 25, so the rotations below turn it about
            // the origin before it is moved.
            MText product = new MText();
            product.SetDatabaseDefaults();
            product.Location = Point3d.Origin;

            product.Contents = this.arxManager.GetLeaderContent(this.Item);
            product.TextHeight = 25;

            #region [Create Rotated Position Against Normal Dimension]

            #region OnSide

            // For GS the label is turned 90 degrees about X, then -90 about Y, then moved to (-55,
            // -pullWidth/2, bIndex). The rotations must come first, or the displacement would be
            // rotated as well.
            if (this.Item.Serie == ProductSeries.GS)
            {
                Matrix3d rotateIndex = Matrix3d.Rotation(SELNOZOArxUtil.DegreeToRadian(90), Vector3d.XAxis, Point3d.Origin);
                product.TransformBy(rotateIndex);
                rotateIndex = Matrix3d.Rotation(-SELNOZOArxUtil.DegreeToRadian(90), Vector3d.YAxis, Point3d.Origin);
                product.TransformBy(rotateIndex);

                Vector3d vector = Point3d.Origin.GetVectorTo(new Point3d(-60 + 5, -(pullWidth / 2), bIndex));
                product.TransformBy(Matrix3d.Displacement(vector));
            }
            else
            {
                // For other series a single -90 degree turn about Y suffices, then it is moved to
                // (-pullWidth/2, 55, bIndex).
                Matrix3d rotateIndex = Matrix3d.Rotation(-SELNOZOArxUtil.DegreeToRadian(90), Vector3d.YAxis, Point3d.Origin);
                product.TransformBy(rotateIndex);

                Vector3d vector = Point3d.Origin.GetVectorTo(new Point3d(-(pullWidth / 2), 60 - 5, bIndex));
                product.TransformBy(Matrix3d.Displacement(vector));
            }
            #endregion [OnSide]

            #endregion [Create Rotated Position Against Normal Dimension]

            #region [Create Z to Zn Dimention At Bottom]

            List<Polyline3d> dimensionBottom = new List<Polyline3d>();
            // A Z box vector polyline always marks the top end; center units add a Zn one at the
            // bottom point.
            dimensionBottom.Add(this.arxManager.CreateVectorPoly(SELNOZOBox.Z, connectionCollection[connectionCollection.Count - 1]));
            if (this.Item.Type == ProductTypes.CenterFeedUnit)
            {
                dimensionBottom.Add(this.arxManager.CreateVectorPoly(SELNOZOBox.Zn, connectionCollection[0]));
            }

            #endregion [Create Z to Zn Dimention At Bottom]

            // The collection order is bottom polylines, label, solid, then the dimension objects,
            // each cast from object.
            DBObjectCollection result = new DBObjectCollection();
            foreach (var item in dimensionBottom)
            {
                result.Add(item);
            }

            result.Add(product);
            result.Add(region3d);
            foreach (var item in dimensionTextsAndLeader)
            {
                result.Add((DBObject)item);
            }

            #endregion [Get Necessary Dimension Texts And Leader]

            ObjectId transformedId = ObjectId.Null;
            try
            {
                transformedId = this.arxManager.CreateBlock(this.Item, result, "SELNOZOBlock");

                // Both frames come from inverted box matrices, and only their axis directions are
                // used in the alignment below.
                var sourceMatrix = SELNOZOBox.Z.ToMatrix3d().Inverse();
                var targetMatrix = this.Box.ToMatrix3d().Inverse();

                #region [Move To Point Index On Specified Box]

                if (this.IsLast && this.Item.Type != ProductTypes.CenterFeedUnit)
                {
                    // AlignCoordinateSystem maps the frame at the path's top end, with the Z box
                    // axes, onto a frame at Point with this box's axes and Z reversed. The unit's
                    // top end therefore lands on Point and the unit runs back along the box's
                    // negative Z.
                    this.arxManager.TransformEntity(transformedId,
                        Matrix3d.AlignCoordinateSystem(
                        connectionCollection[connectionCollection.Count - 1],
                        sourceMatrix.CoordinateSystem3d.Xaxis,
                        sourceMatrix.CoordinateSystem3d.Yaxis,
                        sourceMatrix.CoordinateSystem3d.Zaxis,

                        this.Point,
                        targetMatrix.CoordinateSystem3d.Xaxis,
                        targetMatrix.CoordinateSystem3d.Yaxis,
                        targetMatrix.CoordinateSystem3d.Zaxis.Negate()));
                }
                else
                {
                    // This is the same placement as an expansion item: the inverse box rotation
                    // about the origin, then a move to Point unless Point is the origin.
                    this.arxManager.TransformEntity(transformedId, this.Box.GetRotationMatrix(0, 0, 0).Inverse());

                    if (this.Point != Point3d.Origin)
                    {
                        this.arxManager.Move(transformedId, Point3d.Origin, this.Point);
                    }
                }

                #endregion [Move To Point Index On Specified Box]
            }
            catch (Exception ex) { throw; }

            return transformedId;
        }
    }
}
