/*
 * Builds one straight product segment and returns the id of the block that holds it. A
 * cross-section region, read from a DXF or made from the profile width and height, is extruded
 * along a vertical path of length Item.Size.A. For mechanical expansion items a second solid is
 * added. Leader texts, a bottom vector polyline and connection dimension texts are collected with
 * the solids and passed to CreateBlock. The block is then turned by NeutralSideRotation, aligned
 * by the inverse box rotation and moved to Point. Each instance owns its own manager, and Draw
 * does all of the work.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Models;
using LandaTo.Models.Enums;

namespace LandaTo.Core.Drawing
{
    public class DCDrawExpansionItem
    {
        /// <summary>
        /// Every import, extrusion, text and block operation in Draw goes through this one manager.
        /// </summary>
        private SELNOZOArxManager arxManager;

        /// <summary>
        /// Item gives series, conductive, stream, type, sizes and rotation; Box gives the final
        /// orientation; Point is the final insertion point.
        /// </summary>
        private SELNOZOItem Item { get; set; }
        private SELNOZOBox Box { get; set; }
        private Point3d Point { get; set; }

        public DCDrawExpansionItem(SELNOZOItem item, SELNOZOBox box, Point3d point)
        {
            this.arxManager = new SELNOZOArxManager();

            this.Item = item;
            this.Box = box;
            this.Point = point;
        }

        public ObjectId Draw()
        {
            #region [Begining Constants & Create Region by Importing From Dxf File]

            // The profile size drives both the DXF file name and the fallback region's width and
            // height.
            ProductProfileSize fixedVariableSize = SELNOZOSettings.GetProfileSize(this.Item.Serie, this.Item.Conductive, this.Item.Stream);

            // For example, series GS with profile height 100 gives Data\Regions\gs\100.dxf.
            string path = string.Format("Data\\Regions\\{0}\\{1}.dxf", this.Item.Serie.ToString().ToLower(), fixedVariableSize.Height);

            Region region;
            if (SELNOZOSettings.CheckFileExist(path))
            {
                region = this.arxManager.ImportAs<Region>(path);
            }
            else
            {
                region = this.arxManager.CreateRegion(fixedVariableSize.Width, fixedVariableSize.Height);
            }

            #region [The Being End Of The Product Rotation]

            // When Connection is false, GS and GGD profiles are turned by RotationMatrix with
            // (0,0,1) and 180; other series and connected items keep the region as loaded.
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

            #region [Mechanical Expansion]

            // Stays null unless the item is a mechanical expansion, and it is added to the block
            // only under that same check further down.
            Solid3d mechanicalExpansion = null;
            if (this.Item.Type == ProductTypes.MechanicalExpansion)
            {
                // Same folder as the profile region but with a D prefix, e.g.
                // Data\Regions\gs\D100.dxf.
                string mechanicalExpansionPath = string.Format("Data\\Regions\\{0}\\D{1}.dxf", this.Item.Serie.ToString().ToLower(), fixedVariableSize.Height);
                if (SELNOZOSettings.CheckFileExist(mechanicalExpansionPath))
                {
                    mechanicalExpansion = this.arxManager.ImportAs<Solid3d>(mechanicalExpansionPath);
                }
                else
                {
                    mechanicalExpansion = new Solid3d();
                    // CreateBox centres the box on the origin, so a length of 730 spans Z
                    // -365..365, and the 385 lift moves it to 20..750. Width and height are 50
                    // larger than the profile so it wraps the extrusion.
                    mechanicalExpansion.CreateBox(fixedVariableSize.Width + 50, fixedVariableSize.Height + 50, 730);
                    mechanicalExpansion.TransformBy(Matrix3d.Displacement(Point3d.Origin.GetVectorTo(new Point3d(0, 0, 385))));
                }
            }

            #endregion [Mechanical Expansion]

            // Two points from the origin up the Z axis by Size.A; they serve as the extrusion path
            // and as the anchor for the connection dimensions, and the last one is the segment's
            // top end.
            Point3dCollection connectionCollection = new Point3dCollection(new Point3d[] {
                new Point3d(0, 0, 0),
                new Point3d(0, 0, Item.Size.A)
            });

            Polyline3d collectionPoly = new Polyline3d(Poly3dType.SimplePoly, connectionCollection, false);

            Solid3d region3d = this.arxManager.ExtrudeAlongPath(region, collectionPoly);

            // A fresh default SELNOZOBox is passed with the path points for the dimension texts.
            DBObjectCollection dimensionTextsAndLeader = this.arxManager.GetConnectionText(this.Item, fixedVariableSize,
                                                new SELNOZOPointsAndBox
                                                {
                                                    Box = new SELNOZOBox(),
                                                    Collection = connectionCollection
                                                });
            List<MText> product = this.arxManager.GetLeaderTexts(this.Item, fixedVariableSize);

            // The bottom vector polyline is anchored at the last path point, i.e. at Z = Size.A.
            Polyline3d dimensionBottom = this.arxManager.CreateVectorPoly(new SELNOZOBox(), connectionCollection[connectionCollection.Count - 1]);

            DBObjectCollection result = new DBObjectCollection();
            // The collection order is leader texts, bottom polyline, extruded solid, optional
            // expansion solid, then the dimension objects.
            foreach (var item in product)
            {
                result.Add(item);
            }

            result.Add(dimensionBottom);
            result.Add(region3d);

            if (this.Item.Type == ProductTypes.MechanicalExpansion)
            {
                result.Add(mechanicalExpansion);
            }

            foreach (var item in dimensionTextsAndLeader)
            {
                // DBObjectCollection enumerates as object, so each entry is cast back before being
                // added.
                result.Add((DBObject)item);
            }

            ObjectId transformedId = ObjectId.Null;
            try
            {
                transformedId = this.arxManager.CreateBlock(this.Item, result, "SELNOZOBlock");

                // Only a positive NeutralSideRotation turns the block about the Z axis through the
                // origin; zero or negative values skip the turn.
                if (this.Item.NeutralSideRotation > 0)
                {
                    this.arxManager.Rotate3d(transformedId, Point3d.Origin, Vector3d.ZAxis, Item.NeutralSideRotation);
                }

                // The block is oriented with the inverse of the box rotation. It is still at the
                // origin here, so this step comes before the move.
                this.arxManager.TransformEntity(transformedId, this.Box.GetRotationMatrix(0, 0, 0).Inverse());
                // The move runs from the origin to Point and is skipped when Point is already the
                // origin.
                if (this.Point != Point3d.Origin)
                {
                    this.arxManager.Move(transformedId, Point3d.Origin, this.Point);
                }
            }
            catch (Exception ex) { throw; }

            return transformedId;
        }
    }
}
