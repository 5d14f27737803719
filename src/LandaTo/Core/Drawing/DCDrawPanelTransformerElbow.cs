/*
 * Builds a transformer elbow as one block: a bent profile run plus a transformer body. The body is
 * imported from a "Trans" DXF or else built as a box scaled from the profile. The body and the
 * section are turned half a turn for a last item whose direction is not counter-clockwise. The
 * section is swept along a bent path to form the run. Leader texts, connection texts and an arrow
 * at the path end are added to the block. A last item is aligned by its path end onto the target
 * point and box axes. Any other item gets the inverse box rotation and a move.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Models.Enums;
using System;
using System.Collections.Generic;
using Color = Autodesk.AutoCAD.Colors.Color;

namespace LandaTo.Core.Drawing
{
    public class DCDrawPanelTransformerElbow
    {
        SELNOZOArxManager arxManager;
        SELNOZOItem Item;
        SELNOZOBox Box;
        Point3d Point;
        bool IsLast;

        public DCDrawPanelTransformerElbow(SELNOZOItem item, SELNOZOBox box, Point3d point, bool isLast = false)
        {
            this.arxManager = new SELNOZOArxManager();
            this.Item = item;
            this.Box = box;
            this.Point = point;
            this.IsLast = isLast;
        }

        public ObjectId Draw()
        {
            // This is true only for the last item when its direction is counter-clockwise. The
            // "IsLast && !isLastCounterClockWise" tests below therefore select last items with any
            // other direction.
            bool isLastCounterClockWise = false;
            if (this.IsLast && Item.Direction == ProductDirection.CounterClockWise)
            {
                isLastCounterClockWise = true;
            }

            ObjectId rId = ObjectId.Null;
            var profileSize = SELNOZOSettings.GetProfileSize(Item.Serie, Item.Conductive, Item.Stream);
            // Size is corrected with a fixed 90° angle, while the path further down uses
            // Item.Angle.
            var size = SELNOZOArxUtil.ProductSizeCorrection(Item.Type, profileSize, this.Item.Size, 90);
            var sFileName = string.Format(@"Data\Regions\{0}\Trans{1}.dxf", Item.Serie.ToString().ToLower(), profileSize.Height);
            Solid3d solidT;

            if (SELNOZOSettings.CheckFileExist(sFileName))
            {
                solidT = arxManager.ImportAs<Solid3d>(sFileName);
            }
            else
            {
                solidT = new Solid3d();
                // Example: width 80 and height 60 give a 120 × 90 × 80 box. CreateBox centres it
                // on the origin, so after the shift of -40 it spans Z from -80 to 0.
                solidT.CreateBox(profileSize.Width * 1.5, profileSize.Height * 1.5, profileSize.Width);
                var vector = Point3d.Origin.GetVectorTo(new Point3d(0, 0, -profileSize.Width / 2));
                solidT.TransformBy(Matrix3d.Displacement(vector));
            }

            solidT.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 0));
            if (IsLast && !isLastCounterClockWise)
            {
                solidT.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            }

            var fileName = string.Format(@"Data\Regions\{0}\{1}.dxf", Item.Serie.ToString().ToLower(), profileSize.Height);
            Region section;

            if (SELNOZOSettings.CheckFileExist(fileName))
            {
                section = arxManager.ImportAs<Region>(fileName);
            }
            else
            {
                section = arxManager.CreateRegion(profileSize.Width, profileSize.Height);
            }

            section.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 0));
            // For a last item whose direction is not counter-clockwise, a section without a
            // connection gets two half turns, which cancel out. A section with a connection gets
            // one.
            if (!Item.Connection)
            {
                section.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            }

            if (IsLast && !isLastCounterClockWise)
            {
                section.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            }

            // This bent path is what is swept and what sets the arrow position, the texts and the
            // end point used for alignment.
            var pbt = SELNOZOArxUtil.GetPolyPointsFromPoint(new SELNOZOBox(), Point3d.Origin, size.A, size.B, 0, Item.Angle, Item.RotationAxis);

            Polyline3d polyX = new Polyline3d(Poly3dType.SimplePoly, pbt.Collection, false);
            Solid3d solidX = arxManager.ExtrudeAlongPath(section, polyX);

            DBObjectCollection connectionTexts = arxManager.GetConnectionText(Item, profileSize, pbt);
            List<MText> leaderTexts = arxManager.GetLeaderTexts(Item, profileSize);
            Polyline3d arrowPoly = arxManager.CreateVectorPoly(pbt.Box, pbt.Collection[pbt.Collection.Count - 1]);

            DBObjectCollection entitys = new DBObjectCollection();
            leaderTexts.ForEach(c => entitys.Add(c));
            entitys.Add(arrowPoly);
            entitys.Add(solidT);
            entitys.Add(solidX);

            foreach (var item in connectionTexts)
            {
                entitys.Add((DBObject)item);
            }

            try
            {
                rId = arxManager.CreateBlock(Item, entitys, "SELNOZOBlock");

                // Here the block frame comes from the path's own box, and no target axis is
                // negated.
                var itemBox = pbt.Box.ToMatrix3d();
                var targetBox = Box.ToMatrix3d().Inverse();

                if (IsLast)
                {
                    // The last point of the bent path is mapped onto Point, so the elbow ends at
                    // the target.
                    arxManager.TransformEntity(rId, Matrix3d.AlignCoordinateSystem(
                        pbt.Collection[pbt.Collection.Count - 1],
                        itemBox.CoordinateSystem3d.Xaxis, itemBox.CoordinateSystem3d.Yaxis, itemBox.CoordinateSystem3d.Zaxis,
                        Point, targetBox.CoordinateSystem3d.Xaxis, targetBox.CoordinateSystem3d.Yaxis, targetBox.CoordinateSystem3d.Zaxis));
                }
                else
                {
                    // Items that are not last get the same inverse-rotation-then-move placement as
                    // a plain elbow.
                    arxManager.TransformEntity(rId, Box.GetRotationMatrix(0,0,0).Inverse());
                    if (Point != Point3d.Origin)
                    {
                        arxManager.Move(rId, Point3d.Origin, Point);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            return rId;
        }
    }
}
