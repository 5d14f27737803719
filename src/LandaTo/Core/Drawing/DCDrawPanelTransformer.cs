/*
 * Builds a panel transformer as one block: a straight run of profile plus a transformer body. The
 * body is imported from a "Trans" DXF for the series and profile height, or else built as a box
 * sized by the settings. The run is a section swept along Z for the item's A length, with leader
 * texts, connection texts and an arrow at its end. After the block is made, the neutral side
 * rotation may turn it about Z. For the last item, the block's end point is aligned onto the
 * target point and the inverted box axes. Otherwise, the block is only moved to the target point.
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
    public class DCDrawPanelTransformer
    {
        SELNOZOArxManager arxManager;
        SELNOZOItem Item;
        SELNOZOBox Box;
        Point3d Point;
        /// <summary>
        /// Chooses between aligning the block end onto the target and a plain move.
        /// </summary>
        bool IsLast;

        public DCDrawPanelTransformer(SELNOZOItem item, SELNOZOBox box, Point3d point, bool isLast = false)
        {
            this.arxManager = new SELNOZOArxManager();
            this.Item = item;
            this.Box = box;
            this.Point = point;
            this.IsLast = isLast;
        }

        public ObjectId Draw()
        {
            ObjectId rId = ObjectId.Null;
            var profileSize = SELNOZOSettings.GetProfileSize(Item.Serie, Item.Conductive, Item.Stream);
            // Example: series GS, height 100 gives Data\Regions\gs\Trans100.dxf for the
            // transformer body.
            var sFileName = string.Format(@"Data\Regions\{0}\Trans{1}.dxf", Item.Serie.ToString().ToLower(), profileSize.Height);
            Solid3d solidT;

            if (SELNOZOSettings.CheckFileExist(sFileName))
            {
                solidT = arxManager.ImportAs<Solid3d>(sFileName);
            }
            else
            {
                var box = SELNOZOSettings.GetPanelTransformerSize(Item.Serie, Item.Conductive, Item.Stream);
                solidT = new Solid3d();
                // The box size comes from settings, not from the profile.
                solidT.CreateBox(box.X, box.Y, box.Z);
                // The box is shifted down Z by half the profile width; for example, width 80
                // shifts it by -40.
                var vector = Point3d.Origin.GetVectorTo(new Point3d(0, 0, -profileSize.Width / 2));
                solidT.TransformBy(Matrix3d.Displacement(vector));
            }

            // Only GS bodies are turned here, while the section below is turned for both GS and
            // GGD.
            if (Item.Serie == ProductSeries.GS && !Item.Connection)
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

            if (Item.Serie == ProductSeries.GS && !Item.Connection)
            {
                section.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            }
            else if (Item.Serie == ProductSeries.GGD && !Item.Connection)
            {
                section.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            } 

            // The run goes straight up Z from the origin for the item's raw A length; no size
            // correction is applied.
            Point3dCollection pol = new Point3dCollection(new Point3d[] { new Point3d(0, 0, 0), new Point3d(0, 0, Item.Size.A) });
            Polyline3d polyX = new Polyline3d(Poly3dType.SimplePoly, pol, false);
            Solid3d solidX = arxManager.ExtrudeAlongPath(section, polyX);

            // The straight run is wrapped with a default box so the text helper gets the same kind
            // of input as the bent drawers.
            DBObjectCollection connectionTexts = arxManager.GetConnectionText(Item, profileSize, new SELNOZOPointsAndBox() { Box = new SELNOZOBox(), Collection = pol });
            List<MText> leaderTexts = arxManager.GetLeaderTexts(Item, profileSize);
            Polyline3d arrowPoly = arxManager.CreateVectorPoly(new SELNOZOBox(), pol[pol.Count - 1]);

            DBObjectCollection entitys = new DBObjectCollection();
            leaderTexts.ForEach(c => entitys.Add(c));
            entitys.Add(arrowPoly);
            entitys.Add(solidX);
            // The body and the run stay as two separate solids in the block.
            entitys.Add(solidT);

            foreach (var item in connectionTexts)
            {
                entitys.Add((DBObject)item);
            }

            try
            {
                rId = arxManager.CreateBlock(Item, entitys, "SELNOZOBlock");

                // This applies only for positive values, about Z through the origin, and before
                // any placement.
                if (Item.NeutralSideRotation > 0)
                {
                    arxManager.Rotate3d(rId, Point3d.Origin, Vector3d.ZAxis, Item.NeutralSideRotation);
                }

                // The block frame is a default box, and the target frame is the inverse of the
                // item box.
                var blk = new SELNOZOBox().ToMatrix3d();
                var targetBox = Box.ToMatrix3d().Inverse();

                if (IsLast)
                {
                    // This maps the run's end point (0,0,A) onto Point. The target Y and Z axes
                    // are negated, which is a half turn about X, so the run points back from the
                    // target. The inverse box rotation used by the other drawers is not applied on
                    // either branch here.
                    arxManager.TransformEntity(rId, Matrix3d.AlignCoordinateSystem(
                        pol[pol.Count - 1],
                        blk.CoordinateSystem3d.Xaxis, blk.CoordinateSystem3d.Yaxis, blk.CoordinateSystem3d.Zaxis,
                        Point, targetBox.CoordinateSystem3d.Xaxis, targetBox.CoordinateSystem3d.Yaxis.Negate(), targetBox.CoordinateSystem3d.Zaxis.Negate()));
                }
                else if (Point != Point3d.Origin)
                {
                    arxManager.Move(rId, Point3d.Origin, Point);
                }
            }
            catch(Exception ex)
            {
                throw;
            }

            return rId;
        }
    }
}
