/*
 * Builds an elbow fitting as one block and places it in the drawing. Draw looks up the profile
 * size for the item's series, conductivity and stream. It corrects the item size for the bend
 * angle and gets a bent point path that starts at the origin. A cross-section region is read from
 * a per-series DXF file when one exists, or else built from the profile width and height. That
 * section is swept along the path into a solid. The solid, an arrow at the path end, leader texts
 * and connection texts become one block, which is turned by the inverse box rotation and then
 * moved to the target point.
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
    public class DCDrawElbow
    {
        /// <summary>
        /// A separate manager per drawer; Draw uses it for the import, region, sweep, text and
        /// block calls.
        /// </summary>
        SELNOZOArxManager arxManager;
        SELNOZOItem Item;
        SELNOZOBox Box;
        Point3d Point;

        public DCDrawElbow(SELNOZOItem item, SELNOZOBox box, Point3d point)
        {
            this.arxManager = new SELNOZOArxManager();
            this.Item = item;
            this.Box = box;
            this.Point = point;
        }

        public ObjectId Draw()
        {
            ObjectId rId = ObjectId.Null;
            var profileSize = SELNOZOSettings.GetProfileSize(Item.Serie, Item.Conductive, Item.Stream);
            var size = SELNOZOArxUtil.ProductSizeCorrection(Item.Type, profileSize, this.Item.Size, Item.Angle);

            // The path is built at the origin with a default box, so all geometry is made in the
            // block's own frame and placed only after the block exists.
            var pbt = SELNOZOArxUtil.GetPolyPointsFromPoint(new SELNOZOBox(), Point3d.Origin, size.A, size.B, 0, Item.Angle, Item.RotationAxis);

            // Example: series GS with profile height 100 gives Data\Regions\gs\100.dxf, a relative
            // path.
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

            // Without a connection, GS and GGD sections get a half turn about (0,0,1) before the
            // sweep, so the profile faces the other way along the whole solid.
            if (Item.Serie == ProductSeries.GS && !Item.Connection)
            {
                section.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            }
            else if (Item.Serie == ProductSeries.GGD && !Item.Connection)
            {
                section.TransformBy(arxManager.RotationMatrix(new Point3d(0, 0, 1), 180));
            } 
            
            Polyline3d polyX = new Polyline3d(Poly3dType.SimplePoly, pbt.Collection, false);
            Solid3d solidX = arxManager.ExtrudeAlongPath(section, polyX);

            List<MText> leaderTexts = arxManager.GetLeaderTexts(Item, profileSize);
            // The arrow sits at the last path point and uses the box returned with the path.
            Polyline3d arrowPoly = arxManager.CreateVectorPoly(pbt.Box, pbt.Collection[pbt.Collection.Count - 1]);
            DBObjectCollection connectionTexts = arxManager.GetConnectionText(Item, profileSize, pbt);

            DBObjectCollection entitys = new DBObjectCollection();
            leaderTexts.ForEach(c => entitys.Add(c));
            entitys.Add(arrowPoly);
            entitys.Add(solidX);


            foreach (var item in connectionTexts)
            {
                entitys.Add((DBObject)item);
            }

            try
            {
                rId = arxManager.CreateBlock(Item, entitys, "SELNOZOBlock"); 

                // The inverse box rotation is applied while the block is still at the origin, so
                // it pivots about the block's base point; moving first would swing it about
                // another pivot.
                arxManager.TransformEntity(rId, Box.GetRotationMatrix(0, 0, 0).Inverse());
                // The move is skipped at the origin, where it would be zero.
                if (Point != Point3d.Origin)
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
