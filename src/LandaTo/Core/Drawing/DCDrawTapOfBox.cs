/*
 * Lets the user pick a 3D polyline vertex inside an existing product block and draws a tap-off box
 * on that edge, returning the new block's id. The containing block reference gives the parent item
 * through its XRecord. The owner polyline's position in the block definition is matched to the
 * same index in the exploded reference. That exploded copy is briefly added to the current space
 * so its first four vertices can be read, and the frame it yields is the placement. The tap-off
 * box is a block imported from a DXF named by order code, or a red placeholder solid, and is
 * wrapped in a SELNOZOBlockEx_TapOfBox block. A cancelled or wrong pick, or a container without an
 * item record, returns ObjectId.Null.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using LandaTo.Core.Extensions;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Models;
using LandaTo.Models.Enums;

namespace LandaTo.Core.Drawing
{
    public class DCDrawTapOfBox
    {
        private SELNOZOArxManager arxManager;

        private SELNOZOItem Item { get; set; }
        /// <summary>
        /// Set once from the item type; it changes only the placeholder solid's offset.
        /// </summary>
        private bool IsBoltOn { get; set; }

        public DCDrawTapOfBox(SELNOZOItem item)
        {
            this.arxManager = new SELNOZOArxManager();

            this.Item = item;

            this.IsBoltOn = item.Type == ProductTypes.BoltOnTapOffBox;
        }

        public ObjectId Draw()
        {
            #region [Selection Nested Entity From Model]
            ObjectId returnBlockId = ObjectId.Null;

            // Defaults to the item itself and is replaced by the record stored on the picked block
            // reference when there is one.
            SELNOZOItem parentItem = this.Item;

            var acadDocument = Application.DocumentManager.MdiActiveDocument;
            var acadDatabase = acadDocument.Database;
            var acadEditor = acadDocument.Editor;
            // The document lock is held across the prompt, the temporary polyline transaction and
            // the block creation.
            using (acadDocument.LockDocument())
            {
                var acadNestedEntity = new Autodesk.AutoCAD.EditorInput.PromptNestedEntityOptions("\nSelect a Polyline: ");
                acadNestedEntity.AllowNone = false;

                var acadPromptResult = acadEditor.GetNestedEntity(acadNestedEntity);

                if (acadPromptResult.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
                {
                    acadEditor.WriteMessage("\nSelection is not a face");
                    return ObjectId.Null;
                }

                // Only a vertex of a 3D polyline is accepted; any other pick writes the same
                // message and returns ObjectId.Null.
                if (acadPromptResult.ObjectId.ObjectClass.Name == "AcDb3dPolylineVertex")
                {

                    #region [Create A Selected Edge Model From Imported Dxf Model.]

                    SELNOZOSinglePointAndBox selectedEdgeVertex = new SELNOZOSinglePointAndBox();
                    #region [Selected Model Point Calculation]

                    if (acadPromptResult.GetContainers().Length > 0)
                    {
                        // The first container of the nested pick is taken as the product block
                        // reference.
                        ObjectId parentId = acadPromptResult.GetContainers()[0];
                        parentItem = parentId.GetXRecord<SELNOZOItem>();
                        // Without an item record on that reference no tap-off box is drawn and
                        // Null is returned.
                        if (parentItem == null)
                            return returnBlockId;

                        using (Transaction transaction = acadDatabase.TransactionManager.StartTransaction())
                        {
                            BlockReference parentReference = transaction.GetObject(parentId, OpenMode.ForWrite) as BlockReference;
                            BlockTableRecord currentBlock = transaction.GetObject(acadDatabase.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                            BlockTableRecord blockInsert = transaction.GetObject(parentReference.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;

                            PolylineVertex3d vertexSelected = transaction.GetObject(acadPromptResult.ObjectId, OpenMode.ForWrite) as PolylineVertex3d;

                            // Counts entities in the block definition until one whose id matches
                            // the vertex's owner. The count is used as an index into the exploded
                            // entities, which relies on both being in the same order.
                            int index = 0;
                            foreach (ObjectId objId in blockInsert)
                            {
                                if ((transaction.GetObject(objId, OpenMode.ForRead) as Entity).Id == vertexSelected.OwnerId)
                                {
                                    break;
                                }
                                index++;
                            }

                            using (DBObjectCollection p3dCollection = new DBObjectCollection())
                            {
                                // Explode yields new, unsaved copies with the reference's
                                // transform applied, so vertex positions read from them are in the
                                // drawing's coordinates.
                                parentReference.Explode(p3dCollection);

                                var p3d = p3dCollection[index];
                                if (p3d is Polyline3d)
                                {
                                    Polyline3d p3dPoly = p3d as Polyline3d;

                                    // The copy is appended to the current space so its vertices
                                    // can be opened by ObjectId. It is erased again before the
                                    // transaction commits.
                                    currentBlock.AppendEntity(p3dPoly);
                                    transaction.AddNewlyCreatedDBObject(p3d, true);
                                    p3dPoly = transaction.GetObject(p3d.ObjectId, OpenMode.ForWrite) as Polyline3d;

                                    int pIndex = 0;
                                    Point3d vertex1 = new Point3d();
                                    Point3d vertex2 = new Point3d();
                                    Point3d vertex3 = new Point3d();
                                    foreach (ObjectId objid in p3dPoly)
                                    {
                                        PolylineVertex3d vertex = (transaction.GetObject(objid, OpenMode.ForRead) as PolylineVertex3d);
                                        // Vertex 0 becomes the placement point and vertices 1 to 3
                                        // feed the frame; later vertices are ignored, and missing
                                        // ones stay at the origin.
                                        switch (pIndex)
                                        {
                                            case 0:
                                                selectedEdgeVertex.Point = vertex.Position;
                                                break;
                                            case 1:
                                                vertex1 = vertex.Position;
                                                break;
                                            case 2:
                                                vertex2 = vertex.Position;
                                                break;
                                            case 3:
                                                vertex3 = vertex.Position;
                                                break;
                                        }
                                        pIndex++;
                                    }

                                    // Each of the three later vertices is passed through Normalize
                                    // against vertex 0 before building the frame box.
                                    selectedEdgeVertex.Box = new SELNOZOBox
                                        (
                                            vertex1.Normalize(selectedEdgeVertex.Point),
                                            vertex2.Normalize(selectedEdgeVertex.Point),
                                            vertex3.Normalize(selectedEdgeVertex.Point)
                                        );

                                    p3dPoly.Erase();
                                }
                            }

                            transaction.Commit();
                        }
                    }
                    #endregion [Selected Model Point Calculation]

                    #region [Model Creation]

                    var fixedVariableSize = SELNOZOSettings.GetProfileSize(parentItem.Serie, parentItem.Conductive, parentItem.Stream);

                    // The new item inherits the picked parent's line name.
                    this.Item.LineName = parentItem.LineName;

                    // Named by the tap-off item's own series and order code, e.g.
                    // Data\TapOfBoxes\gs\ABC.dxf.
                    string path = String.Format("Data\\TapOfBoxes\\{0}\\{1}.dxf", this.Item.Serie.ToString().ToLower(), this.Item.OrderCode);
                    Entity tapOfBox;
                    if (SELNOZOSettings.CheckFileExist(path))
                    {
                        var region = this.arxManager.ImportAs<BlockReference>(path);

                        // The imported block is oriented with the inverted frame matrix while
                        // still at the origin, then moved to the picked point.
                        region.TransformBy(selectedEdgeVertex.Box.ToMatrix3d().Inverse());
                        region.TransformBy(Matrix3d.Displacement(Point3d.Origin.GetVectorTo(selectedEdgeVertex.Point)));
                        tapOfBox = region;
                    }
                    else
                    {
                        var region = new Solid3d();
                        // The placeholder measures Height by twice Height by Width of the parent's
                        // profile and gets color index 1. It receives the same orientation and
                        // move as the imported block.
                        region.CreateBox(fixedVariableSize.Height, fixedVariableSize.Height * 2, fixedVariableSize.Width);
                        region.ColorIndex = 1;

                        region.TransformBy(selectedEdgeVertex.Box.ToMatrix3d().Inverse());
                        region.TransformBy(Matrix3d.Displacement(Point3d.Origin.GetVectorTo(selectedEdgeVertex.Point)));

                        // The placeholder is then pushed along the frame's Z by half the profile
                        // width via AddDistanceToBoxZ. For width 200 that is 100.
                        region.TransformBy(Matrix3d.Displacement(selectedEdgeVertex.Point.GetVectorTo(
                                selectedEdgeVertex.Point.AddDistanceToBoxZ(selectedEdgeVertex.Box, fixedVariableSize.Width / 2))));

                        if (this.IsBoltOn)
                        {
                            // A bolt-on placeholder is also pushed along the frame's Y by minus
                            // half the profile height, e.g. -50 for height 100.
                            region.TransformBy(Matrix3d.Displacement(selectedEdgeVertex.Point.GetVectorTo(
                                selectedEdgeVertex.Point.AddDistanceToBoxY(selectedEdgeVertex.Box, -(fixedVariableSize.Height / 2)))));
                        }

                        tapOfBox = region;
                    }

                    var collection = new DBObjectCollection();
                    collection.Add(tapOfBox);

                    try
                    {
                        // CreateBlock gets a single-entity collection under the
                        // SELNOZOBlockEx_TapOfBox name.
                        returnBlockId = this.arxManager.CreateBlock(Item, collection, "SELNOZOBlockEx_TapOfBox");
                    }
                    catch (Exception ex) { throw; }

                    #endregion [Model Creation]

                    #endregion [Create A Selected Edge Model From Imported Dxf Model.]

                }
                else
                {
                    acadEditor.WriteMessage("\nSelection is not a face");
                    return ObjectId.Null;
                }
            }

            // This is reached only after the vertex branch; it holds the created block id.
            return returnBlockId;
            #endregion [Selection Nested Entity From Model]
        }
    }
}
