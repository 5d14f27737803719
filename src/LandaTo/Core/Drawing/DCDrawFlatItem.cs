/*
 * Builds one product item as a 3D block: a cross-section region is extruded along the Z axis for
 * the item's length, then boxes, texts, a vector line and the solid are gathered into one block.
 * The profile size from SELNOZOSettings drives the region, the box sizes and the texts, so it is
 * fetched first. The block is then rotated, transformed by the inverse of the box's rotation
 * matrix and moved to the insertion point. Draw must be called once the fields are set by the
 * constructor; every drawing step goes through the one arxManager instance.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using System.Linq;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Models.Enums;

namespace LandaTo.Core.Drawing
{
    public class DCDrawFlatItem
    {
        SELNOZOArxManager arxManager;
        SELNOZOItem Item;
        SELNOZOBox Box;
        Point3d Point;
        public DCDrawFlatItem(SELNOZOItem item, SELNOZOBox box, Point3d point)
        {
            arxManager = new SELNOZOArxManager();
            Item = item;
            Box = box;
            Point = point;
        }
        public ObjectId Draw()
        {
            var profileRect = SELNOZOSettings.GetProfileSize(Item.Serie, Item.Conductive, Item.Stream);
            // For example, series GS with a profile height of 120 gives Data\Regions\gs\120.dxf, a
            // path relative to the working folder.
            var regionFilePath = string.Format("Data\\Regions\\{0}\\{1}.dxf", Item.Serie.ToString().ToLower(), profileRect.Height);
            Region region;
            if (SELNOZOSettings.CheckFileExist(regionFilePath))
            {
                region = arxManager.ImportAs<Region>(regionFilePath);
            }
            else
            {
                // With no DXF for this profile, a plain width by height rectangle is used as the
                // cross-section.
                region = arxManager.CreateRegion(profileRect.Width, profileRect.Height);
            }
            // GS and GGD items without Connection get their region rotated by 180 before
            // extrusion; other series or connected items keep the imported orientation.
            if(Item.Serie == ProductSeries.GS 
                && !Item.Connection)
            {
                region.TransformBy(arxManager.RotationMatrix(new Point3d(0.0, 0.0, 1.0), 180.0));
            }
            else if(Item.Serie == ProductSeries.GGD
                && !Item.Connection)
            {
                region.TransformBy(arxManager.RotationMatrix(new Point3d(0.0, 0.0, 1.0), 180.0));
            }
            // The extrusion path runs straight up Z from the origin, so the solid's length equals
            // Size.A; the same path later places the connection texts and the vector line at its
            // top end.
            var path = new Point3dCollection(new[]
            {
                new Point3d(0, 0, 0),
                new Point3d(0, 0, Item.Size.A),
            });
            var polyLine = new Polyline3d(Poly3dType.SimplePoly, path, false);
            var solid = arxManager.ExtrudeAlongPath(region, polyLine);
            // Exact comparison: only a root rotation of exactly zero counts as neutral side down.
            var isNeutralSideDown = Item.RootNeutralSideRotation == 0.0;
            var insideItemWidth = 0.0;
            var insideItemHeight = 0.0;
            var insideItemcy = 0.0;
            var itemCable = new List<Polyline3d>();
            var isBoltOn = Item.Type == ProductTypes.StandardLengthBoltOn || Item.Type == ProductTypes.NonStandardLengthBoltOn;
            if(Item.Serie == ProductSeries.GS)
            {
                // Only stations at or below Size.A are drawn, e.g. A = 2000 gives 225 and 1225 on
                // one side and 775 and 1775 on the other, four boxes in all.
                var inboxLocations = new List<int> { 225, 1225, 2225, 3225 };
                var outboxLocations = new List<int> { 775, 1775, 2775, 3775 };
                insideItemWidth = profileRect.Width - 20.0;
                insideItemHeight = profileRect.Height - 20.0;
                insideItemcy = profileRect.Height / 2.0;
                foreach (var cableLoc in inboxLocations.Where(c => c <= Item.Size.A))
                {
                    itemCable.Add(arxManager.DrawOutbox(new Point3d(0.0, 0.0, cableLoc), insideItemWidth, insideItemHeight, 0.0, insideItemcy, !isNeutralSideDown));
                }
                foreach (var cableLoc in outboxLocations.Where(c => c <= Item.Size.A))
                {
                    // Outbox stations use the mirrored centre offset and the opposite neutral-side
                    // flag from the inbox ones.
                    itemCable.Add(arxManager.DrawOutbox(new Point3d(0.0, 0.0, cableLoc), insideItemWidth, insideItemHeight, 0.0, -insideItemcy, isNeutralSideDown));
                }
            }
            else
            {
                insideItemWidth = profileRect.Width - 20.0;
                // Box height comes from the profile width, e.g. width 200 gives 80, so both end
                // boxes are centred at A - 40 on opposite sides.
                insideItemHeight = (profileRect.Width / 2.0) - 20.0;
                insideItemcy = profileRect.Height / 2.0 * (Item.Connection ? 1 : -1);
                itemCable.Add(arxManager.DrawOutbox(new Point3d(0.0, 0.0, Item.Size.A - (insideItemHeight / 2.0)), insideItemWidth, insideItemHeight, 1.0, insideItemcy, !isNeutralSideDown));
                itemCable.Add(arxManager.DrawOutbox(new Point3d(0.0, 0.0, Item.Size.A - (insideItemHeight / 2.0)), insideItemWidth, insideItemHeight, 1.0, -insideItemcy, isNeutralSideDown));
                // Items that are not bolt-on get extra boxes: A = 3200 adds ones at 850 and 3150,
                // A = 1000 adds one at 850, and A under 850 adds none.
                if(!isBoltOn)
                {
                    if (Item.Size.A >= 3150.0)
                    {
                        itemCable.Add(arxManager.DrawOutbox(new Point3d(0.0, 0.0, 850.0), insideItemWidth, insideItemHeight, 1.0, insideItemcy, !isNeutralSideDown));
                        itemCable.Add(arxManager.DrawOutbox(new Point3d(0.0, 0.0, 3150.0), insideItemWidth, insideItemHeight, 1.0, insideItemcy, !isNeutralSideDown));
                    }
                    else if (Item.Size.A >= 850.0)
                    {
                        itemCable.Add(arxManager.DrawOutbox(new Point3d(0.0, 0.0, 850.0), insideItemWidth, insideItemHeight, 1.0, insideItemcy, !isNeutralSideDown));
                    }
                }
            }
            var textCollection = arxManager.GetConnectionText(Item, profileRect, new SELNOZOPointsAndBox { Box = new SELNOZOBox(), Collection = path });
            var leaderTexts = arxManager.GetLeaderTexts(Item, profileRect);
            var vectorLine = arxManager.CreateVectorPoly(new SELNOZOBox(), path[path.Count - 1]);
            // Everything placed in this collection becomes the block's contents in one CreateBlock
            // call.
            var dbObjects = new DBObjectCollection();
            foreach(var item in itemCable)
            {
                dbObjects.Add(item);
            }
            foreach (var item in leaderTexts)
            {
                dbObjects.Add(item);
            }
            dbObjects.Add(vectorLine);
            dbObjects.Add(solid);
            foreach (DBObject item in textCollection)
            {
                dbObjects.Add(item);
            }
            var results = ObjectId.Null;
            try
            {
                results = arxManager.CreateBlock(Item, dbObjects, "SELNOZOBlock");
                // Negative or zero rotations skip this step; the rotation is about the Z axis
                // through the origin, before the block is moved.
                if (Item.NeutralSideRotation > 0.0)
                {
                    arxManager.Rotate3d(results, Point3d.Origin, Vector3d.ZAxis, Item.NeutralSideRotation);
                }
                // The inverse box rotation is applied after the neutral-side turn and before the
                // move, so the turn happens in local coordinates.
                arxManager.TransformEntity(results, Box.GetRotationMatrix(0.0, 0.0, 0.0).Inverse());
                if (Point != Point3d.Origin)
                {
                    arxManager.Move(results, Point3d.Origin, Point);
                }
            }
            catch
            {
                throw;
            }
            return results;
        }
    }
}
