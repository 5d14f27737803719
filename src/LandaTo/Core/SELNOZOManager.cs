/*
 * Turns a 3D polyline drawn by the user into a chain of catalog items placed in the AutoCAD
 * drawing. PLineCommandEnded reacts to a finished 3DPOLY command while AutoDrawingCommandStarted
 * is set. It collects the polyline's vertex positions and passes them to DrawItemsToLine, together
 * with the stored connected item id and its point and box, then detaches itself. DrawItemsToLine
 * splits the path into segments, picks an elbow for each bend, asks DistanceHelper how to divide
 * each segment, and places elbows and straight pieces through DrawItemAuto. DrawItemAuto stamps
 * line data taken from the preceding item and hands off to DrawItem, which picks a drawing class
 * by product type. The point, box and XRecord of each placed entity become the anchor for the next
 * placement.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using LandaTo.BLL;
using LandaTo.Core.Drawing;
using LandaTo.Core.Extensions;
using LandaTo.Core.Helpers;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Models;
using LandaTo.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LandaTo.Core
{
    public class SELNOZOManager
    {
        /// <summary>
        /// In the shown code this is used only to report the exception message caught in
        /// DrawItemsToLine.
        /// </summary>
        public SELNOZOInstance _SELNOZOInstance { get; set; }
        private Document Document => Application.DocumentManager.MdiActiveDocument;

        /// <summary>
        /// PLineCommandEnded acts only while this is true, and clears it as soon as a 3DPOLY
        /// command ends.
        /// </summary>
        public bool AutoDrawingCommandStarted;
        /// <summary>
        /// The entity the new path starts from; DrawItemsToLine reads its XRecord as the first item
        /// to connect to.
        /// </summary>
        public ObjectId AutoDrawingConnectedItemId;
        public SELNOZOItem AutoDrawingConnectedItem;
        /// <summary>
        /// Supplies the point and box where the first placed piece attaches.
        /// </summary>
        public SELNOZOSinglePointAndBox AutoDrawingConnectedItemPointAndBox;

        public SELNOZOManager()
        {
        }
        /// <summary>
        /// Handler for Document.CommandEnded; it removes itself once a 3DPOLY ends, so each arming
        /// handles at most one polyline.
        /// </summary>
        public void PLineCommandEnded(object sender, CommandEventArgs e)
        {
            #region Otomatik Çizim

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            // Any other command ending is ignored and leaves the handler attached and armed, so
            // commands run before the 3DPOLY do not consume the armed state.
            if (AutoDrawingCommandStarted && e.GlobalCommandName.ToUpper() == "3DPOLY")
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // SelectLast returns the most recently created entity, which right after
                    // 3DPOLY is the new polyline; anything other than exactly one Polyline3d is
                    // skipped, yet the flag is still reset below.
                    PromptSelectionResult psr = doc.Editor.SelectLast();
                    if (psr.Value != null)
                    {
                        if (psr.Value.Count == 1)
                        {
                            Polyline3d pLine = tr.GetObject(psr.Value[0].ObjectId, OpenMode.ForWrite) as Polyline3d;
                            if (pLine != null)
                            {
                                Point3dCollection pCollection = new Point3dCollection();
                                // Enumerating a Polyline3d yields its vertex ids in drawing order,
                                // so pCollection runs from the first clicked point to the last,
                                // which DrawItemsToLine treats as start to end.
                                foreach (ObjectId item in pLine)
                                {
                                    PolylineVertex3d entx = (PolylineVertex3d)tr.GetObject(item, OpenMode.ForRead);
                                    pCollection.Add(entx.Position);
                                }
                                DrawItemsToLine(pCollection, AutoDrawingConnectedItemId, AutoDrawingConnectedItemPointAndBox);
                                // The guide polyline is kept and recolored, not erased;
                                // DrawItemsToLine catches its own exceptions, so this runs even if
                                // placement stopped early.
                                pLine.ColorIndex = 130;
                            }
                        }
                    }
                    // Committed even when nothing matched, so the transaction always ends cleanly
                    // and the color change persists.
                    tr.Commit();
                }

                // Done outside the transaction for every ended 3DPOLY, so an empty or wrong
                // selection still disarms auto drawing.
                AutoDrawingCommandStarted = false;
                doc.CommandEnded -= new CommandEventHandler(PLineCommandEnded);
            }
            #endregion
        }
        /// <summary>
        /// Chooses a drawing class from item.Type and returns the id its Draw creates; a type not
        /// listed in the switch returns ObjectId.Null. IsItemLast reaches only the transformer and
        /// feed unit drawers.
        /// </summary>
        public ObjectId DrawItem(SELNOZOItem item, SELNOZOBox box, Point3d point, SELNOZOItem connectedItem = null, bool IsItemLast = false)
        {
            ObjectId entityId = ObjectId.Null;
            switch (item.Type)
            {
                case ProductTypes.StandardLength:
                case ProductTypes.StandardLengthBoltOn:
                case ProductTypes.NonStandardLength:
                case ProductTypes.NonStandardLengthBoltOn:
                    DCDrawFlatItem drawObjFlat = new DCDrawFlatItem(item, box, point);
                    entityId = drawObjFlat.Draw();
                    break;
                case ProductTypes.HorizontalElbow:
                case ProductTypes.VerticalElbow:
                    DCDrawElbow drawObjElbow = new DCDrawElbow(item, box, point);
                    entityId = drawObjElbow.Draw();
                    break;
                case ProductTypes.HorizontalOffset:
                case ProductTypes.VerticalOffset:
                    DCDrawOffset drawObjOffset = new DCDrawOffset(item, box, point);
                    entityId = drawObjOffset.Draw();
                    break;
                case ProductTypes.HorizontalT:
                case ProductTypes.VerticalT:
                    DCDrawT drawObjT = new DCDrawT(item, box, point);
                    entityId = drawObjT.Draw();
                    break;
                case ProductTypes.Reduction:
                    // The only case that reads connectedItem, so drawing a Reduction requires a
                    // non-null connected item.
                    DCDrawReduction drawObjReduction = new DCDrawReduction(item, box, point, connectedItem.Stream);
                    entityId = drawObjReduction.Draw();
                    break;
                case ProductTypes.FireBarrier:
                    DCDrawFireBarrier drawObjFireBarrier = new DCDrawFireBarrier(item, box, point);
                    entityId = drawObjFireBarrier.Draw();
                    break;
                case ProductTypes.EndCap:
                    DCDrawEndCup drawObjEndCup = new DCDrawEndCup(item, box, point);
                    entityId = drawObjEndCup.Draw();
                    break;
                case ProductTypes.HorizontalExpansion:
                case ProductTypes.VerticalExpansion:
                case ProductTypes.MechanicalExpansion:
                    DCDrawExpansionItem drawObjExpansion = new DCDrawExpansionItem(item, box, point);
                    entityId = drawObjExpansion.Draw();
                    break;
                case ProductTypes.Transposition:
                    DCDrawTransposition drawObjTranspose = new DCDrawTransposition(item, box, point);
                    entityId = drawObjTranspose.Draw();
                    break;
                case ProductTypes.CastResinTransformer:
                    DCDrawCastResin drawObjCastResin = new DCDrawCastResin(item, box, point, IsItemLast);
                    entityId = drawObjCastResin.Draw();
                    break;
                case ProductTypes.PanelTransformer:
                    DCDrawPanelTransformer drawObjPanelTrans = new DCDrawPanelTransformer(item, box, point, IsItemLast);
                    entityId = drawObjPanelTrans.Draw();
                    break;
                case ProductTypes.HorizontalPanelTransformer:
                case ProductTypes.VerticalPanelTransformer:
                    DCDrawPanelTransformerElbow drawObjPanelTransElbow = new DCDrawPanelTransformerElbow(item, box, point, IsItemLast);
                    entityId = drawObjPanelTransElbow.Draw();
                    break;
                case ProductTypes.FeedUnit:
                case ProductTypes.CenterFeedUnit:
                    DCDrawFeedUnit drawObjFeedUnit = new DCDrawFeedUnit(item, box, point, IsItemLast);
                    entityId = drawObjFeedUnit.Draw();
                    break;
                case ProductTypes.PluginTapOffBox:
                case ProductTypes.BoltOnTapOffBox:
                    // Tap-off boxes are built from the item alone; box and point are not passed to
                    // the drawer.
                    DCDrawTapOfBox drawObjTapOfBox = new DCDrawTapOfBox(item);
                    entityId = drawObjTapOfBox.Draw();
                    break;
            }

            return entityId;
        }
        /// <summary>
        /// Changes the passed item in place before drawing it. Because DrawItemsToLine passes the
        /// same piece instances again and again, each call overwrites the size, line fields and
        /// OrderId left by the previous call.
        /// </summary>
        public ObjectId DrawItemAuto(SELNOZOItem item, SELNOZOSize size, SELNOZOBox box, Point3d point, SELNOZOItem connectedItem, bool IsItemLast = false)
        {
            item.Size = size;
            item.LineName = connectedItem.LineName;
            // Continues the order numbering from the item being attached to, so each new piece
            // follows the last one on the line.
            item.LineOrder = connectedItem.GetNextLineOrder();
            // Every placed piece gets a fresh Guid, even when the same item instance is drawn
            // several times.
            item.OrderId = Guid.NewGuid().ToString();
            return DrawItem(item, box, point, connectedItem, IsItemLast);
        }
        /// <summary>
        /// Needs at least two points; with fewer, or if the start record or the product catalog is
        /// missing, it returns without drawing. Any exception ends the run and is only reported as
        /// a message.
        /// </summary>
        public void DrawItemsToLine(Point3dCollection pCollection, ObjectId connectedItemId, SELNOZOSinglePointAndBox pointAndBox)
        {
            try
            {
                if (pCollection.Count > 1)
                {
                    // tempItem begins as the connected item and is replaced after each placement
                    // by the record of the entity just drawn, so every piece chains from the
                    // previous one.
                    SELNOZOItem tempItem = connectedItemId.GetXRecord<SELNOZOItem>();
                    if (tempItem == null) return;

                    ProductManager productManager = new ProductManager();
                    List<Product> dataList = productManager.ExecuteList();
                    if (dataList.Count == 0) return;

                    SELNOZOItem k1itemflat3 = null;
                    SELNOZOItem k1itemflat1 = null;

                    if (tempItem.Serie == ProductSeries.GS)
                    {
                        // k1itemflat3 is the NonStandardLength flat piece and k1itemflat1 the
                        // StandardLength one, both matched to the start item's series, conductive
                        // and stream; both branches make the same two lookups.
                        k1itemflat3 = dataList.GetSELNOZOItem(tempItem.Serie, tempItem.Conductive, ProductTypes.NonStandardLength, ProductRotation.Flat, tempItem.Stream);
                        k1itemflat1 = dataList.GetSELNOZOItem(tempItem.Serie, tempItem.Conductive, ProductTypes.StandardLength, ProductRotation.Flat, tempItem.Stream);
                    }
                    else
                    {
                        k1itemflat1 = dataList.GetSELNOZOItem(tempItem.Serie, tempItem.Conductive, ProductTypes.StandardLength, ProductRotation.Flat, tempItem.Stream);
                        k1itemflat3 = dataList.GetSELNOZOItem(tempItem.Serie, tempItem.Conductive, ProductTypes.NonStandardLength, ProductRotation.Flat, tempItem.Stream);
                    }

                    // Four elbow templates, one per type and rotation; each bend below picks one
                    // by reference and overwrites its angle, direction and rotation.
                    SELNOZOItem horizontalElbowLeft = dataList.GetSELNOZOItem(tempItem.Serie, tempItem.Conductive, ProductTypes.HorizontalElbow, ProductRotation.Left, tempItem.Stream);
                    SELNOZOItem horizontalElbowRight = dataList.GetSELNOZOItem(tempItem.Serie, tempItem.Conductive, ProductTypes.HorizontalElbow, ProductRotation.Right, tempItem.Stream);
                    SELNOZOItem verticalElbowLeft = dataList.GetSELNOZOItem(tempItem.Serie, tempItem.Conductive, ProductTypes.VerticalElbow, ProductRotation.Left, tempItem.Stream);
                    SELNOZOItem verticalElbowRight = dataList.GetSELNOZOItem(tempItem.Serie, tempItem.Conductive, ProductTypes.VerticalElbow, ProductRotation.Right, tempItem.Stream);

                    #region Bağlantı Rölesi

                    // All six templates take the start item's Connection, so pieces drawn from
                    // them keep the same setting along the line.
                    k1itemflat3.Connection = tempItem.Connection;
                    k1itemflat1.Connection = tempItem.Connection;
                    horizontalElbowLeft.Connection = tempItem.Connection;
                    horizontalElbowRight.Connection = tempItem.Connection;
                    verticalElbowLeft.Connection = tempItem.Connection;
                    verticalElbowRight.Connection = tempItem.Connection;


                    // Passed to every DistanceHelper.Calculate call; a returned piece length
                    // exactly equal to itemWidthA2 is drawn with the standard piece, and any other
                    // length with the non-standard one.
                    double itemWidthA1 = k1itemflat3.Min.A;
                    double itemWidthA2 = k1itemflat1.Max.A;

                    #endregion

                    #region Tasarımlar

                    SELNOZOArxManager arxManager = new SELNOZOArxManager();
                    // Holds Calculate results: Item1 and Item2 size the elbows, and Item3 lists
                    // the straight piece lengths for one segment.
                    Tuple<double, double, List<double>> geometryValues = new Tuple<double, double, List<double>>(0, 0, new List<double>());
                    DistanceHelper distanceHelper = new DistanceHelper();
                    SELNOZOLineRotation lineRotationValues = new SELNOZOLineRotation();

                    // Half the profile width and height are added to segment lengths at each bend,
                    // chosen by the segment direction.
                    ProductProfileSize profileSize = SELNOZOSettings.GetProfileSize(tempItem.Serie, tempItem.Conductive, tempItem.Stream);
                    double profileWidth = profileSize.Width / 2;
                    double profileHeight = profileSize.Height / 2;

                    // One entry per segment, so n vertices give n-1 lines.
                    List<SELNOZOAutoDrawingLine> lines = new List<SELNOZOAutoDrawingLine>();
                    SELNOZOBox connectedItemBox = pointAndBox.Box;
                    for (int i = 0; i < pCollection.Count - 1; i++)
                    {
                        Point3d point1 = pCollection[i];
                        Point3d point2 = point1;
                        Point3d point3 = point2;

                        if (i < pCollection.Count - 1)
                        {
                            point2 = pCollection[i + 1];
                            point3 = point2;
                            // A rotation is computed only when a point follows point2. The last
                            // segment keeps the previous bend's rotation and box, or the defaults
                            // when there are only two points.
                            if (i < pCollection.Count - 2)
                            {
                                point3 = pCollection[i + 2];
                                // The box is rotated about an axis chosen from the series,
                                // direction and rotation, and carried into the next segment, so
                                // orientation accumulates along the path.
                                lineRotationValues = SELNOZOArxUtil.GetRotation(point1, point2, point3, connectedItemBox);
                                var rotated = SELNOZOArxUtil.GetPolyPointsFromPoint(connectedItemBox, point1, 1, 1, 0, lineRotationValues.Angle, SELNOZOArxUtil.GetRotationAxis(tempItem.Serie, lineRotationValues.Direction, lineRotationValues.Rotation));
                                connectedItemBox = rotated.Box;
                            }
                        }
                        // Length starts as the straight distance between the two vertices and is
                        // extended below.
                        lines.Add(new SELNOZOAutoDrawingLine
                        {
                            Box = connectedItemBox,
                            Length = point1.Distance(point2),
                            Point = point1,
                            Rotation = lineRotationValues.Rotation,
                            Direction = lineRotationValues.Direction,
                            Angle = lineRotationValues.Angle
                        });
                    }

                    // With three horizontal lines of 1000, 2000 and 1500 and a profile width of
                    // 100 (half 50): i=1 adds 50 to the first; i=2 adds 50+50 to the middle and,
                    // as the last, 50 to the third. The result is 1050, 2100, 1550. Inner lines
                    // gain half a profile at each end, using each neighbouring line's direction.
                    if (lines.Count > 2)
                    {
                        for (int i = 1; i <= lines.Count - 1; i++)
                        {
                            SELNOZOAutoDrawingLine thisLine = lines[i];
                            SELNOZOAutoDrawingLine prevLine = lines[i - 1];
                            if (i == 1)
                            {
                                if (prevLine.Direction == ProductDirection.Vertical)
                                    prevLine.Length += profileHeight;
                                else
                                    prevLine.Length += profileWidth;

                                continue;
                            }
                            SELNOZOAutoDrawingLine prevLinePrev = lines[i - 2];

                            if (prevLine.Direction == ProductDirection.Vertical)
                                prevLine.Length += profileHeight;
                            else
                                prevLine.Length += profileWidth;

                            if (prevLinePrev.Direction == ProductDirection.Vertical)
                                prevLine.Length += profileHeight;
                            else
                                prevLine.Length += profileWidth;


                            if (i == lines.Count - 1)
                            {
                                if (prevLine.Direction == ProductDirection.Vertical)
                                    thisLine.Length += profileHeight;
                                else
                                    thisLine.Length += profileWidth;
                            }
                        }
                    }
                    else if (lines.Count > 1)
                    {
                        // With exactly two lines, both gain the same half profile, chosen by the
                        // first line's direction; a single line is not extended.
                        SELNOZOAutoDrawingLine firstLine = lines[0];
                        SELNOZOAutoDrawingLine secondLine = lines[1];
                        if (firstLine.Direction == ProductDirection.Vertical)
                        {
                            firstLine.Length += profileHeight;
                            secondLine.Length += profileHeight;
                        }
                        else
                        {
                            firstLine.Length += profileWidth;
                            secondLine.Length += profileWidth;
                        }
                    }

                    // currentItem is reassigned in each iteration before it is used; prevItem
                    // holds the elbow chosen in the previous iteration.
                    ObjectId currentId = ObjectId.Null;
                    SELNOZOItem currentItem = horizontalElbowLeft;
                    SELNOZOItem prevItem = new SELNOZOItem();

                    // These carry values from one iteration to the next: the chosen elbow's B
                    // range for the next Calculate, and Item2 for sizing the elbow drawn in the
                    // next iteration.
                    double previousMinB = 0, previousMaxB = 0;
                    double previousYValue = 0;

                    for (int i = 0; i < lines.Count; i++)
                    {
                        // GS lines with Connection false use their own elbow mapping and store the
                        // rotation inverted.
                        if (tempItem.Serie == ProductSeries.GS && tempItem.Connection == false)
                        {
                            // Conditions are tested in order and the first match wins; a
                            // combination not listed falls to horizontalElbowRight.
                            if ((lines[i].Direction == ProductDirection.Flat && lines[i].Rotation == ProductRotation.Left) ||
                                (lines[i].Direction == ProductDirection.Horizontal && lines[i].Rotation == ProductRotation.Right) ||
                                (lines[i].Direction == ProductDirection.Vertical && lines[i].Rotation == ProductRotation.Flat))
                            {
                                currentItem = horizontalElbowLeft;
                            }
                            else if ((lines[i].Direction == ProductDirection.Flat && lines[i].Rotation == ProductRotation.Right) ||
                                (lines[i].Direction == ProductDirection.Horizontal && lines[i].Rotation == ProductRotation.Flat) ||
                                (lines[i].Direction == ProductDirection.Vertical && lines[i].Rotation == ProductRotation.Left))
                            {
                                currentItem = verticalElbowLeft;
                            }
                            else if ((lines[i].Direction == ProductDirection.Flat && lines[i].Rotation == ProductRotation.Flat) ||
                                (lines[i].Direction == ProductDirection.Horizontal && lines[i].Rotation == ProductRotation.Left) ||
                                (lines[i].Direction == ProductDirection.Vertical && lines[i].Rotation == ProductRotation.Right))
                            {
                                currentItem = verticalElbowRight;
                            }
                            else if ((lines[i].Direction == ProductDirection.Flat && lines[i].Rotation == ProductRotation.Right) ||
                                (lines[i].Direction == ProductDirection.Horizontal && lines[i].Rotation == ProductRotation.Left) ||
                                (lines[i].Direction == ProductDirection.Vertical && lines[i].Rotation == ProductRotation.Right))
                            {
                                currentItem = horizontalElbowRight;
                            }
                            else
                            {
                                currentItem = horizontalElbowRight;
                            }

                            // These write into a shared template and overwrite earlier bends'
                            // values; the copy made below keeps this bend's values.
                            currentItem.Angle = lines[i].Angle;
                            currentItem.Direction = lines[i].Direction;
                            currentItem.Rotation = lines[i].Rotation.Inverse();
                        }
                        else
                        {
                            // Compared with the GS mapping, the second and third groups here
                            // select the opposite vertical elbow.
                            if ((lines[i].Direction == ProductDirection.Flat && lines[i].Rotation == ProductRotation.Left) ||
                                (lines[i].Direction == ProductDirection.Horizontal && lines[i].Rotation == ProductRotation.Right) ||
                                (lines[i].Direction == ProductDirection.Vertical && lines[i].Rotation == ProductRotation.Flat))
                            {
                                currentItem = horizontalElbowLeft;
                            }
                            else if ((lines[i].Direction == ProductDirection.Flat && lines[i].Rotation == ProductRotation.Right) ||
                                (lines[i].Direction == ProductDirection.Horizontal && lines[i].Rotation == ProductRotation.Flat) ||
                                (lines[i].Direction == ProductDirection.Vertical && lines[i].Rotation == ProductRotation.Left))
                            {
                                currentItem = verticalElbowRight;
                            }
                            else if ((lines[i].Direction == ProductDirection.Flat && lines[i].Rotation == ProductRotation.Flat) ||
                                (lines[i].Direction == ProductDirection.Horizontal && lines[i].Rotation == ProductRotation.Left) ||
                                (lines[i].Direction == ProductDirection.Vertical && lines[i].Rotation == ProductRotation.Right))
                            {
                                currentItem = verticalElbowLeft;
                            }
                            else
                            {
                                currentItem = horizontalElbowRight;
                            }
                            currentItem.Angle = lines[i].Angle;
                            currentItem.Direction = lines[i].Direction;
                            currentItem.Rotation = lines[i].Rotation;
                        }

                        // The arguments are the previous elbow's B range, this bend's elbow A
                        // range (zero where none), the piece sizes and the segment length. The two
                        // flags mark whether an elbow precedes and follows the segment: none for a
                        // single line, only following for the first, only preceding for the last,
                        // and both for middle lines.
                        if (lines.Count == 1)
                        {
                            geometryValues = distanceHelper.Calculate(0, 0, 0, 0, itemWidthA1, itemWidthA2, lines[i].Length, false, false);
                        }
                        else if (i == 0)
                        {
                            geometryValues = distanceHelper.Calculate(0, 0, currentItem.Min.A, currentItem.Max.A, itemWidthA1, itemWidthA2, lines[i].Length, false, true);
                        }
                        else if (i == lines.Count - 1)
                        {
                            geometryValues = distanceHelper.Calculate(previousMinB, previousMaxB, 0, 0, itemWidthA1, itemWidthA2, lines[i].Length, true, false);
                        }
                        else
                        {
                            geometryValues = distanceHelper.Calculate(previousMinB, previousMaxB, currentItem.Min.A, currentItem.Max.A, itemWidthA1, itemWidthA2, lines[i].Length, true, true);
                        }

                        // Saved for the next segment's Calculate, which treats them as the
                        // preceding elbow's range.
                        previousMinB = currentItem.Min.B;
                        previousMaxB = currentItem.Max.B;

                        // The elbow chosen in iteration i-1 is drawn only now, after that
                        // segment's straight pieces, and sized from the previous Item2 and this
                        // Item1. So n lines get n-1 elbows, and the elbow chosen in the last
                        // iteration is never drawn.
                        if (i > 0)
                        {
                            currentId = DrawItemAuto(prevItem, new SELNOZOSize(previousYValue, geometryValues.Item1), pointAndBox.Box, pointAndBox.Point, tempItem);
                            // The first point and box of the new entity become the attachment
                            // point for the next piece.
                            pointAndBox = arxManager.GetPointAndBoxInfoFromEntity(currentId).First();
                            tempItem = currentId.GetXRecord<SELNOZOItem>();
                        }
                        previousYValue = geometryValues.Item2;
                        // The JSON round trip makes an independent copy, so the next iteration's
                        // changes to the shared template do not alter the elbow waiting to be
                        // drawn.
                        prevItem = JsonConvert.DeserializeObject<SELNOZOItem>(JsonConvert.SerializeObject(currentItem));

                        // Places one straight piece per length, in order, and moves pointAndBox
                        // and tempItem forward after each one.
                        foreach (double item in geometryValues.Item3)
                        {
                            // An exact double comparison: only a length identical to the standard
                            // maximum selects the standard piece.
                            if (item == itemWidthA2)
                            {
                                currentId = DrawItemAuto(k1itemflat1, new SELNOZOSize(item, 0, 0), pointAndBox.Box, pointAndBox.Point, tempItem);
                            }
                            else
                            {
                                currentId = DrawItemAuto(k1itemflat3, new SELNOZOSize(item, 0, 0), pointAndBox.Box, pointAndBox.Point, tempItem);
                            }
                            pointAndBox = arxManager.GetPointAndBoxInfoFromEntity(currentId).First();
                            tempItem = currentId.GetXRecord<SELNOZOItem>();
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Only the message text is reported; the type and stack trace are not shown.
                _SELNOZOInstance.ArxManager.WriteMessage(ex.Message);
            }
        }
    }
}
