/*
 * Builds and edits the AutoCAD geometry for SELNOZO items in the active drawing. It shapes
 * regions, marker polylines, faces, texts and dimensions in local coordinates, turns profiles into
 * solids by extrusion or sweep, and packs entities into uniquely named blocks whose references
 * carry the item as an XRecord. Placement is recorded in four-vertex marker polylines: a base
 * point followed by one point per axis. CreateVectorPoly and CreateBlock write these markers, and
 * GetPointAndBoxInfoFromEntity reads them back after exploding a reference. Selection, UCS and
 * view helpers, layer creation, named-dictionary storage and a modification event that reports the
 * stored item complete the class.
 */
using Autodesk.AutoCAD.Geometry;
using LandaTo.Core.Extensions;
using LandaTo.Core.Jigs;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.BLL;
using LandaTo.Models;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Internal;
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using LandaTo.Models.Enums;

namespace LandaTo.Core
{
    /// <summary>
    /// Holds no state of its own apart from the OnBlockModified subscribers. Every drawing access
    /// goes through the Document property or through the database passed in, so one instance can
    /// serve whichever drawing is current.
    /// </summary>
    public class SELNOZOArxManager
    {
        /// <summary>
        /// Resolved afresh on every access, so it always follows the drawing that is active at the
        /// moment of the call. It is null when no drawing is open, and GetNamedObjectValue tests
        /// for that case before using it.
        /// </summary>
        private Document Document
        {
            get => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
        }

        /// <summary>
        /// Raised by BlockModified with the item read back from the entity's XRecord, so
        /// subscribers receive the stored data as well as the sender. Entities reach it only after
        /// MonitorEntity has hooked their Modified event.
        /// </summary>
        public event BlockModifiedHandler OnBlockModified;

        public SELNOZOArxManager()
        {

        }
        /// <summary>
        /// Joins the prefix with minute, second and millisecond, without padding or separators. At
        /// 5 min 7 s 42 ms the prefix "SELNOZOBlock" gives "SELNOZOBlock_5742". Different times can
        /// produce the same text, which is why CreateBlock keeps regenerating until the block table
        /// lacks the name.
        /// </summary>
        string GenerateBlockName(string BlockPrefix)
        {
            return string.Format("{0}_{1}{2}{3}", BlockPrefix, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);
        }

        /// <summary>
        /// Opens the entity only to attach BlockModified to its Modified event. No change is made
        /// to the entity, so the transaction is simply disposed.
        /// </summary>
        private void MonitorEntity(ObjectId Id)
        {
            using (Transaction trans = Document.Database.TransactionManager.StartTransaction())
            {
                Entity ent = (Entity)trans.GetObject(Id, OpenMode.ForRead);
                ent.Modified += BlockModified;
            }
        }
        /// <summary>
        /// Handles the Modified event attached by MonitorEntity. The event fires only for entities
        /// whose id has a readable SELNOZOItem XRecord. Any exception, including a failed XRecord
        /// read, is swallowed, so a broken record never interrupts the edit that triggered the
        /// event.
        /// </summary>
        private void BlockModified(object sender, System.EventArgs e)
        {
            try
            {
                Entity ent = sender as Entity;
                if (ent == null)
                    return;
                SELNOZOItem item = XRecordExtension.GetXRecord<SELNOZOItem>(ent.ObjectId);
                if (item != null)
                {
                    OnBlockModified?.Invoke(sender, item, e);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds a frame with its origin at the polyline's start point, X running toward vertex 1,
        /// Z along the polyline normal and Y as Z×X. The polyline therefore needs at least two
        /// vertices. The result maps world coordinates into that frame.
        /// </summary>
        public Matrix3d GetPolylineCoordSystem(Polyline pline)
        {
            Point3d origin = pline.StartPoint;
            Vector3d zAxis = pline.Normal;
            Vector3d xAxis = origin.GetVectorTo(pline.GetPoint3dAt(1));
            Vector3d yAxis = zAxis.CrossProduct(xAxis);
            return Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, origin, xAxis, yAxis, zAxis);
        }
        
        /// <summary>
        /// Makes a rectangular region centred on the world origin in the XY plane. For example,
        /// width 108 and height 60 give corners at (±54, ±30, 0). The closed Polyline3d serves only
        /// as the boundary and is disposed once the region exists; the first region produced is
        /// returned.
        /// </summary>
        public Region CreateRegion(double width, double height)
        {
            Region region;
            double w = width / 2;
            double h = height / 2;

            Point3dCollection pts = new Point3dCollection();
            pts.Add(new Point3d(-w, h, 0));
            pts.Add(new Point3d(w, h, 0));
            pts.Add(new Point3d(w, -h, 0));
            pts.Add(new Point3d(-w, -h, 0));

            using (Polyline3d pl = new Polyline3d(Poly3dType.SimplePoly, pts, true))
            {
                DBObjectCollection ents = new DBObjectCollection();
                ents.Add(pl);

                region = Region.CreateFromCurves(ents)[0] as Region;
            }
            return region;
        }
        /// <summary>
        /// Same rectangle as the other overload, with a default of 108 by 60. It is turned by the
        /// inverse of the box's rotation matrix and then moved by the vector from the world origin
        /// to point, so the profile faces the box orientation at that point before ExtrudeAlongPath
        /// or SweepAlongPath uses it.
        /// </summary>
        public Region CreateRegion(SELNOZOBox box, Point3d point, double width = 108, double height = 60)
        {
            Region region;
            double w = width / 2;
            double h = height / 2;

            Point3dCollection pts = new Point3dCollection();
            pts.Add(new Point3d(-w, h, 0));
            pts.Add(new Point3d(w, h, 0));
            pts.Add(new Point3d(w, -h, 0));
            pts.Add(new Point3d(-w, -h, 0));

            using (Polyline3d pl = new Polyline3d(Poly3dType.SimplePoly, pts, true))
            {
                DBObjectCollection ents = new DBObjectCollection();
                ents.Add(pl);

                region = Region.CreateFromCurves(ents)[0] as Region;
                region.TransformBy(box.GetRotationMatrix().Inverse());
                Vector3d vec = Point3d.Origin.GetVectorTo(point);
                region.TransformBy(Matrix3d.Displacement(vec));
            }
            return region;
        }
        
        /// <summary>
        /// Applies the same two transforms as the positioned CreateRegion, in the same order, to a
        /// point that starts at the world origin.
        /// </summary>
        public DBPoint CreateDBPoint(SELNOZOBox box, Point3d point)
        {
            var dbPoint = new DBPoint(Point3d.Origin);
            dbPoint.TransformBy(box.GetRotationMatrix().Inverse());
            Vector3d vec = Point3d.Origin.GetVectorTo(point);
            dbPoint.TransformBy(Matrix3d.Displacement(vec));
            return dbPoint;
        }
        /// <summary>
        /// Writes a placement marker. Vertex 0 is the point and vertices 1 to 3 are the point
        /// combined with each box axis at length 1. This four-vertex layout is exactly what
        /// GetPointAndBoxInfoFromEntity decodes back into a point and a box. The polyline stays
        /// open and visible.
        /// </summary>
        public Polyline3d CreateVectorPoly(SELNOZOBox box, Point3d point)
        {
            Point3dCollection pts = new Point3dCollection();
            pts.Add(point);
            pts.Add(box.XAxis.ToPoint3d(1).AddPointTo(point));
            pts.Add(box.YAxis.ToPoint3d(1).AddPointTo(point));
            pts.Add(box.ZAxis.ToPoint3d(1).AddPointTo(point));
            var poly = new Polyline3d(Poly3dType.SimplePoly, pts, false);
            poly.Visible = true;
            return poly;
        }
        /// <summary>
        /// Origin marker for CreateBlock, with vertices at the origin, +X, +Y and -Z. Because it is
        /// hidden and placed in every block, exploding a reference yields the block's own base
        /// point and axes in world coordinates.
        /// </summary>
        public Polyline3d CreateOriginVectorPoly()
        {
            Point3dCollection pts = new Point3dCollection();
            pts.Add(Point3d.Origin);
            pts.Add(new Point3d(1, 0, 0));
            pts.Add(new Point3d(0, 1, 0));
            pts.Add(new Point3d(0, 0, -1));
            var poly = new Polyline3d(Poly3dType.SimplePoly, pts, false);
            poly.Visible = false;
            return poly;
        }
        /// <summary>
        /// Builds two 20-by-20 faces and two radius-10 circles that mark the two connection ends of
        /// an item. One pair is placed in local coordinates and the other in the box frame of the
        /// last point in pbOrigin; which pair goes where depends on Item.Connection.
        /// </summary>
        public DBObjectCollection GetConnectionText(SELNOZOItem Item,ProductProfileSize profileSize, SELNOZOPointsAndBox pbOrigin)
        {          
                DBObjectCollection itemCollection = new DBObjectCollection();
                Circle circle0;
                Circle circle1;
                Face face0;
                Face face1;
                // GS items work across the profile width along X, with circles facing -X and faces
                // in the YZ plane. The other series use the height along Y, with circles facing -Y
                // and faces in the XZ plane. All shapes start centred on the world origin.
                if (Item.Serie == ProductSeries.GS)
                { 
                    circle0 = new Circle(Point3d.Origin, -Vector3d.XAxis, 10);
                    circle0.SetDatabaseDefaults();
                    face0 = new Face(new Point3d(0, -10, 10), new Point3d(0, 10, 10), new Point3d(0, 10, -10), new Point3d(0, -10, -10), true, true, true, true);
                    // The anchor is the last entry of pbOrigin.Collection, so the collection must
                    // not be empty. pt0N and orgCircle0N are offsets from the anchor along the box
                    // axes, computed by CalculatePointAt. For Width 100 they are -50 along box X
                    // and -20 along box Z.
                    var origin0 = pbOrigin.Collection[pbOrigin.Collection.Count - 1];
                    var displaCircle0 = Point3d.Origin.GetVectorTo(new Point3d(-profileSize.Width / 2, 0, 0));
                    var orgCircle0 = Point3d.Origin.GetVectorTo(new Point3d(0, 0, 20));
                    var orgCircle0N = origin0.GetVectorTo(CalculatePointAt(origin0, pbOrigin.Box, -20, "Z"));
                    var pt0 = Point3d.Origin.GetVectorTo(origin0);
                    var pt0N = origin0.GetVectorTo(CalculatePointAt(origin0, pbOrigin.Box, -profileSize.Width / 2, "X"));

                    // With Connection set, the faces stay local at x = ±Width/2 and z = 20, while
                    // the circles go into the box frame at the anchor. Without it the roles swap.
                    // In either case the second shape is a clone shifted by the full width, so
                    // Width 100 puts one at -50 and one at +50.
                    if (Item.Connection)
                    {
                        face0.TransformBy(Matrix3d.Displacement(displaCircle0));
                        face0.TransformBy(Matrix3d.Displacement(orgCircle0));
                        face1 = (Face)face0.Clone();
                        var displaFace1 = Point3d.Origin.GetVectorTo(new Point3d(profileSize.Width, 0, 0));
                        face1.TransformBy(Matrix3d.Displacement(displaFace1));

                        // The box matrix is applied first, while the circle still sits at the
                        // world origin. The displacement to the anchor and the two box-axis
                        // offsets follow it.
                        circle0.TransformBy(pbOrigin.Box.ToMatrix3d());
                        circle0.TransformBy(Matrix3d.Displacement(pt0));
                        circle0.TransformBy(Matrix3d.Displacement(pt0N));
                        circle0.TransformBy(Matrix3d.Displacement(orgCircle0N));
                        circle1 = (Circle)circle0.Clone();
                        var origin1 = CalculatePointAt(origin0, pbOrigin.Box, profileSize.Width, "X");
                        var displaCircle1 = origin0.GetVectorTo(origin1);
                        circle1.TransformBy(Matrix3d.Displacement(displaCircle1));
                    }
                    else
                    {
                        circle0.TransformBy(Matrix3d.Displacement(displaCircle0));
                        circle0.TransformBy(Matrix3d.Displacement(orgCircle0));
                        circle1 = (Circle)circle0.Clone();
                        var displaCircle1 = Point3d.Origin.GetVectorTo(new Point3d(profileSize.Width, 0, 0));
                        circle1.TransformBy(Matrix3d.Displacement(displaCircle1));

                        face0.TransformBy(pbOrigin.Box.ToMatrix3d());
                        face0.TransformBy(Matrix3d.Displacement(pt0));
                        face0.TransformBy(Matrix3d.Displacement(pt0N));
                        face0.TransformBy(Matrix3d.Displacement(orgCircle0N));
                        face1 = (Face)face0.Clone();
                        var origin1 = CalculatePointAt(origin0, pbOrigin.Box, profileSize.Width, "X");
                        var displaFace1 = origin0.GetVectorTo(origin1);
                        face1.TransformBy(Matrix3d.Displacement(displaFace1));
                    }
                }
                else
                {
                    circle0 = new Circle(Point3d.Origin, -Vector3d.YAxis, 10);
                    circle0.SetDatabaseDefaults();
                    face0 = new Face(new Point3d(-10, 0, 10), new Point3d(10, 0, 10), new Point3d(10, 0, -10), new Point3d(-10, 0, -10), true, true, true, true);
                    var origin0 = pbOrigin.Collection[pbOrigin.Collection.Count - 1];
                    var displaCircle0 = Point3d.Origin.GetVectorTo(new Point3d(0, -profileSize.Height / 2, 0));
                    var orgCircle0 = Point3d.Origin.GetVectorTo(new Point3d(0, 0, 20));
                    var orgCircle0N = origin0.GetVectorTo(CalculatePointAt(origin0, pbOrigin.Box, -20, "Z"));
                    var pt0 = Point3d.Origin.GetVectorTo(origin0);
                    // Same sequence as the GS branch, with Y and Height in place of X and Width.
                    // For Height 60 the two shapes end up 30 either side of the anchor along box
                    // Y.
                    var pt0N = origin0.GetVectorTo(CalculatePointAt(origin0, pbOrigin.Box, -profileSize.Height / 2, "Y"));

                    if (Item.Connection)
                    {
                        face0.TransformBy(Matrix3d.Displacement(displaCircle0));
                        face0.TransformBy(Matrix3d.Displacement(orgCircle0));
                        face1 = (Face)face0.Clone();
                        var displaFace1 = Point3d.Origin.GetVectorTo(new Point3d(0, profileSize.Height, 0));
                        face1.TransformBy(Matrix3d.Displacement(displaFace1));

                        circle0.TransformBy(pbOrigin.Box.ToMatrix3d());
                        circle0.TransformBy(Matrix3d.Displacement(pt0));
                        circle0.TransformBy(Matrix3d.Displacement(pt0N));
                        circle0.TransformBy(Matrix3d.Displacement(orgCircle0N));
                        circle1 = (Circle)circle0.Clone();
                        var origin1 = CalculatePointAt(origin0, pbOrigin.Box, profileSize.Height, "Y");
                        var displaCircle1 = origin0.GetVectorTo(origin1);
                        circle1.TransformBy(Matrix3d.Displacement(displaCircle1));
                    }
                    else
                    {
                        circle0.TransformBy(Matrix3d.Displacement(displaCircle0));
                        circle0.TransformBy(Matrix3d.Displacement(orgCircle0));
                        circle1 = (Circle)circle0.Clone();
                        var displaCircle1 = Point3d.Origin.GetVectorTo(new Point3d(0, profileSize.Height, 0));
                        circle1.TransformBy(Matrix3d.Displacement(displaCircle1));

                        face0.TransformBy(pbOrigin.Box.ToMatrix3d());
                        face0.TransformBy(Matrix3d.Displacement(pt0));
                        face0.TransformBy(Matrix3d.Displacement(pt0N));
                        face0.TransformBy(Matrix3d.Displacement(orgCircle0N));
                        face1 = (Face)face0.Clone();
                        var origin1 = CalculatePointAt(origin0, pbOrigin.Box, profileSize.Height, "Y");
                        var displaFace1 = origin0.GetVectorTo(origin1);
                        face1.TransformBy(Matrix3d.Displacement(displaFace1));
                    }
                }

                // The result always holds four objects in this order: face0, face1, circle0,
                // circle1. None of them has been added to a database, so they can be handed
                // straight to CreateBlock.
                itemCollection.Add(face0);
                itemCollection.Add(face1);
                itemCollection.Add(circle0);
                itemCollection.Add(circle1);

                return itemCollection;
            
           
        }

       
        /// <summary>
        /// Works in the plane's own coordinates so the offset line stays in that plane, then maps
        /// the finished dimension back to world. For a Line the parameter equals the distance from
        /// the start point, so half the length picks the midpoint of the offset line. For example,
        /// p1 (0,0) and p2 (100,0) with offset 20 put the dimension line at parameter 50 on the
        /// line offset by 20.
        /// </summary>
        public AlignedDimension CreateAlignedDimension(Point3d p1, Point3d p2, double offset, Plane plane, string text)
        {
            AlignedDimension dimension = new AlignedDimension();

            p1 = p1.TransformBy(Matrix3d.WorldToPlane(plane));
            p2 = p2.TransformBy(Matrix3d.WorldToPlane(plane));
            dimension.XLine1Point = p1;
            dimension.XLine2Point = p2;
            dimension.DimensionText = text;

            using (Line line = new Line(p1, p2))
            {
                using (Curve curve = line.GetOffsetCurves(offset)[0] as Curve)
                {
                    dimension.DimLinePoint = curve.GetPointAtParameter(p1.DistanceTo(p2) / 2);
                }
            }

            dimension.TransformBy(Matrix3d.PlaneToWorld(plane));
            return dimension;
        }
        /// <summary>
        /// Puts the MText at startPt combined with (150, 0, 150) through AddPointTo, and draws one
        /// spline leader line from startPt. Nothing is added to a database here.
        /// </summary>
        public MLeader CreateLeader(Point3d startPt, string text)
        {
            var endPoint = startPt.AddPointTo(new Point3d(150, 0, 150));
            MText m1 = new MText();
            m1.Contents = text;
            m1.Location = endPoint;
            var leader = new MLeader() { ContentType = ContentType.MTextContent, MText = m1, LeaderLineType = LeaderType.SplineLeader };
            leader.AddLeaderLine(startPt);
            return leader;
        }

        /// <summary>
        /// The face starts as a width-by-height rectangle centred in the XY plane. RotationMatrix
        /// returns the inverse rotation, so each call turns by -90 degrees. With faceDirection 1
        /// the face ends in a YZ plane; otherwise it ends in an XZ plane. For width 100, height 60,
        /// offset 30 and currPos at the origin, the first case gives corners at (-30, ±50, ±30).
        /// </summary>
        public Face DrawOutboxFace(Point3d currPos, double width = 100, double height = 60, double faceDirection = 1d, double offset = 30)
        {
            Face face = new Face();
            face.ColorIndex = 1;
            var w = width / 2;
            var h = height / 2;
            face.SetVertexAt(0, new Point3d(-w, -h, 0));
            face.SetVertexAt(1, new Point3d(-w, h, 0));
            face.SetVertexAt(2, new Point3d(w, h, 0));
            face.SetVertexAt(3, new Point3d(w, -h, 0));

            if (faceDirection == 1d)
            {
                face.TransformBy(RotationMatrix(new Point3d(1, 0, 0), 90));
                face.TransformBy(RotationMatrix(new Point3d(0, 0, 1), 90));
            }
            else
            {
                face.TransformBy(RotationMatrix(new Point3d(1, 0, 0), 90));
            }

            var vector = Point3d.Origin.GetVectorTo(currPos);
            face.TransformBy(Matrix3d.Displacement(vector));

            // This final shift is along -X by offset, measured from currPos, in both orientations.
            vector = currPos.GetVectorTo(new Point3d(currPos.X - offset, currPos.Y, currPos.Z));
            face.TransformBy(Matrix3d.Displacement(vector));

            return face;
        }
        /// <summary>
        /// Nine vertices: the first four form an axis marker at the origin and the last five trace
        /// a closed rectangle outline. Because it has nine vertices, GetPointAndBoxInfoFromEntity
        /// skips it.
        /// </summary>
        public Polyline3d DrawOutbox(Point3d currPos, double width = 100, double height = 60, double faceDirection = 1d, double offset = 30, bool rotateForNeutralSide = false)
        {
            var w = width / 2;
            var h = height / 2;
            Point3dCollection points = new Point3dCollection();
            points.Add(new Point3d(0, 0, 0));
            points.Add(new Point3d(1, 0, 0));
            points.Add(new Point3d(0, -1, 0));
            // A negative offset flips the third marker axis to +Z, so after the X rotation it
            // points along world +Y instead of -Y.
            points.Add(new Point3d(0, 0, offset < 0 ? 1 : -1));
            points.Add(new Point3d(-w, -h, 0));
            points.Add(new Point3d(-w, h, 0));
            points.Add(new Point3d(w, h, 0));
            points.Add(new Point3d(w, -h, 0));
            points.Add(new Point3d(-w, -h, 0));



            var polyline = new Polyline3d(Poly3dType.SimplePoly, points, false);

            // When set, the marker and rectangle are first turned half a turn about Z, mapping (x,
            // y) to (-x, -y).
            if (rotateForNeutralSide)
            {
                polyline.TransformBy(RotationMatrix(new Point3d(0, 0, 1), 180));
            }

            // Turns by -90 degrees about X, mapping (x, y, z) to (x, z, -y). The rectangle moves
            // into an XZ plane and the unit point (0, -1, 0) becomes (0, 0, 1).
            polyline.TransformBy(RotationMatrix(new Point3d(1, 0, 0), 90));

            var vector = Point3d.Origin.GetVectorTo(currPos);
            polyline.TransformBy(Matrix3d.Displacement(vector));

            // The rectangle is then pushed back along -Y by offset. A negative offset moves it
            // toward +Y.
            vector = currPos.GetVectorTo(new Point3d(currPos.X, currPos.Y - offset, currPos.Z));
            polyline.TransformBy(Matrix3d.Displacement(vector));
            polyline.ColorIndex = 1;
            return polyline;
        }
        /// <summary>
        /// Extrudes with zero taper. Any failure returns null instead of throwing, so callers must
        /// check the result.
        /// </summary>
        public Solid3d ExtrudeAlongPath(Region region, Polyline3d path)
        {
            try
            {
                Solid3d solid = new Solid3d();
                solid.SetDatabaseDefaults();
                solid.ExtrudeAlongPath(region, path, 0);
                return solid;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Keeps the profile aligned to the path from the path's start point, with banking so it
        /// twists with a 3D path. Any failure returns null.
        /// </summary>
        public Solid3d SweepAlongPath(Region region, Curve path)
        {
            try
            {
                SweepOptionsBuilder sob = new SweepOptionsBuilder();
                sob.Align = SweepOptionsAlignOption.AlignSweepEntityToPath;
                sob.BasePoint = path.StartPoint;
                sob.Bank = true;
                Solid3d solid = new Solid3d();
                solid.CreateSweptSolid(region, path, sob.ToSweepOptions());
                return solid;
            }
            catch (Exception)
            {
                return null;
            }
        }      
        
        /// <summary>
        /// Adds a reference to model space, not the current space, and returns its id.
        /// </summary>
        public ObjectId InsertBlock(Database db, string blkName, Point3d insPoint)
        {
            ObjectId id = ObjectId.Null;
            using (Document.LockDocument())
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId,
                                                               OpenMode.ForRead);
                    if (bt.Has(blkName))
                    {
                        BlockTableRecord btr1 = (BlockTableRecord)trans.GetObject(
                          bt[blkName], OpenMode.ForRead
                        );
                        BlockTableRecord space = (BlockTableRecord)trans.GetObject(
                            SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite
                         );
                        BlockReference br1 = new BlockReference(insPoint, btr1.ObjectId);
                        br1.SetDatabaseDefaults(db);
                        id = space.AppendEntity(br1);
                        trans.AddNewlyCreatedDBObject(br1, true);
                    }
                    else
                    {
                        // Leaving the using block without Commit disposes the transaction, so
                        // nothing is added when the name is missing.
                        throw new System.InvalidOperationException("Block \"" + blkName + "\" not defined.");
                    }
                    trans.Commit();
                }
            }

            return id;
        }
        /// <summary>
        /// Reads a DXF file, located through SELNOZOSettings.GetFolderPath, into a side database
        /// with its own import log. That database is copied into the active drawing as a block
        /// definition named "_gbdxref".
        /// </summary>
        public T ImportAs<T>(string regionFile)
        {
            T res = default(T);
            Database db = Document.Database;
            using (Document.LockDocument())
            {
                using (Database importDb = new Database(false, true))
                {
                    importDb.DxfIn(SELNOZOSettings.GetFolderPath(regionFile), SELNOZOSettings.GetFolderPath("data\\logs\\importlogs.txt"));
                    ObjectId blockId = db.Insert("_gbdxref", importDb, true);
                    using (Transaction trans = Document.TransactionManager.StartTransaction())
                    {
                        var btr = (BlockTableRecord)trans.GetObject(blockId, OpenMode.ForWrite);
                        // Each entity in the imported definition is cloned, erased ones included,
                        // and cast to T. The result is the clone of the last entity enumerated. It
                        // is default(T) when the definition is empty, and the cast throws if an
                        // entity is not a T. The clone is not database-resident.
                        foreach (ObjectId id in btr)
                        {
                            res = (T)(object)trans.GetObject(id, OpenMode.ForWrite, true).Clone();
                        }
                        trans.Commit();
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Creates a new block definition from ents plus attributes and an origin marker. It places
        /// one reference at the world origin, puts it on the item's line layer and attaches the
        /// item as an XRecord. On any exception it writes the message and returns ObjectId.Null.
        /// </summary>
        public ObjectId CreateBlock(SELNOZOItem item, DBObjectCollection ents, string blockPrefix = "SELNOZOBlock")
        {
            ObjectId blockId = ObjectId.Null;
            string blockName;
            Database db;
            ObjectId btrId;
            BlockTable table;
            BlockTableRecord blockTableRecord;
            try
            {
                db = Document.Database;
                using (Document.LockDocument())
                {
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        table = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                        blockName = GenerateBlockName(blockPrefix);
                        while (table.Has(blockName))
                        {
                            blockName = GenerateBlockName(blockPrefix);
                        }
                        blockTableRecord = new BlockTableRecord();
                        blockTableRecord.Name = blockName;
                        table.UpgradeOpen();
                        btrId = table.Add(blockTableRecord);                        
                        trans.AddNewlyCreatedDBObject(blockTableRecord, true);

                        // Attributes from item.GetAttributes are locked in place, marked
                        // verifiable and given a 0.0001 text height before they join the
                        // definition.
                        foreach (AttributeDefinition attr in item.GetAttributes(db.Textstyle))
                        {
                            attr.Verifiable = true;
                            attr.LockPositionInBlock = true;
                            attr.Height = 0.0001;
                            blockTableRecord.AppendEntity(attr);
                            trans.AddNewlyCreatedDBObject(attr, true);
                        }
                        // Adds the hidden origin marker to the caller's own collection, so the
                        // caller's ents gains an entry. Every block made here therefore carries a
                        // base point with X, Y and -Z unit points.
                        Polyline3d originPoly = this.CreateOriginVectorPoly();
                        ents.Add(originPoly);

                        // Each entity becomes owned by the new definition, so none may already
                        // belong to a database.
                        foreach (Entity en in ents)
                        {
                            blockTableRecord.AppendEntity(en);
                            trans.AddNewlyCreatedDBObject(en, true);
                        }
                        // The reference sits at the world origin with the default transform, so
                        // the definition's coordinates are also its world coordinates.
                        if (btrId != ObjectId.Null)
                        {
                            using (BlockReference br = new BlockReference(Point3d.Origin, btrId))
                            {
                                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                                btr.AppendEntity(br);
                                trans.AddNewlyCreatedDBObject(br, true);

                                if (blockTableRecord.HasAttributeDefinitions)
                                {
                                    // Each non-constant definition gets a matching
                                    // AttributeReference with its text copied and its position
                                    // mapped by the block transform. Constant definitions display
                                    // from the definition itself.
                                    foreach (ObjectId attId in blockTableRecord)
                                    {
                                        DBObject dbObj = trans.GetObject(attId, OpenMode.ForRead);
                                        if (dbObj is AttributeDefinition)
                                        {
                                            AttributeDefinition attDef = dbObj as AttributeDefinition;
                                            if (!attDef.Constant)
                                            {
                                                using (AttributeReference attRef = new AttributeReference())
                                                {
                                                    attRef.SetAttributeFromBlock(attDef, br.BlockTransform);
                                                    attRef.Position = attDef.Position.TransformBy(br.BlockTransform);
                                                    attRef.TextString = attDef.TextString;
                                                    br.AttributeCollection.AppendAttribute(attRef);
                                                    trans.AddNewlyCreatedDBObject(attRef, true);
                                                }
                                            }
                                            // IsMirroredInX is set on each definition after its
                                            // reference copy, if any, has been made.
                                            attDef.UpgradeOpen();
                                            attDef.IsMirroredInX = true;
                                        }
                                    }
                                }
                                // CreateLayer makes the layer, and makes it current, only when it
                                // does not already exist. Either way it returns the same name for
                                // the reference's layer.
                                br.Layer = this.CreateLayer(item.LineName);

                                // This record is what BlockModified later reads back to raise
                                // OnBlockModified.
                                XRecordExtension.AddXRecord(br.ObjectId, item);
                                blockId = br.ObjectId;
                            }
                        }
                        trans.Commit();
                    }
                }
            }
            catch (Exception e)
            {
                // Commit is skipped when an exception escapes, so the disposed transaction leaves
                // no partial block behind.
                this.WriteMessage(e.Message);
            }

            return blockId;
        }
        /// <summary>
        /// The angle is in degrees; 90 becomes π/2 radians. Ids that are not entities are left
        /// untouched, but the transaction still commits.
        /// </summary>
        public void Rotate3d(ObjectId Id, Point3d rotationPoint, Vector3d rotationAxis, double angle)
        {
            var db = Document.Database;
            using (Document.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Autodesk.AutoCAD.DatabaseServices.Entity entity = tr.GetObject(Id, OpenMode.ForWrite) as Autodesk.AutoCAD.DatabaseServices.Entity;
                    if (entity != null)
                    {
                        //rotate the entity
                        Autodesk.AutoCAD.Geometry.Matrix3d mat = Autodesk.AutoCAD.Geometry.Matrix3d.Rotation(angle * (Math.PI / 180.0), rotationAxis, rotationPoint);
                        entity.TransformBy(mat);
                    }

                    tr.Commit();
                }
            }
        }
        /// <summary>
        /// Moves by the vector from pt to p2. For example, pt (0,0,0) and p2 (10,5,0) shift the
        /// entity by (10,5,0).
        /// </summary>
        public void Move(ObjectId Id, Point3d pt, Point3d p2)
        {
            var db = Document.Database;
            using (Document.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Autodesk.AutoCAD.DatabaseServices.Entity entity = tr.GetObject(Id, OpenMode.ForWrite) as Autodesk.AutoCAD.DatabaseServices.Entity;
                    if (entity != null)
                    {
                        Vector3d vec = pt.GetVectorTo(p2);
                        entity.TransformBy(Matrix3d.Displacement(vec));
                    }

                    tr.Commit();
                }
            }
        }
        /// <summary>
        /// ent must already be database-resident, since it is reopened for write through its
        /// ObjectId. Errors are rethrown to the caller.
        /// </summary>
        public void TransformEntity(Entity ent,Matrix3d matrix)
        {
            try
            {
                using (Document.LockDocument())
                {
                    using (Transaction trans = Document.Database.TransactionManager.StartTransaction())
                    {
                        Entity e = trans.GetObject(ent.ObjectId, OpenMode.ForWrite) as Entity;
                        using (e)
                        {
                            e.TransformBy(matrix);
                        }
                        trans.Commit();
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
            
        }
        /// <summary>
        /// Strips scaling from the matrix through RemoveScaling before applying it. Unlike the
        /// Entity overload, errors are written to the command line instead of being thrown.
        /// </summary>
        public void TransformEntity(ObjectId Id, Matrix3d matrix)
        {
            try
            {
                using (Document.LockDocument())
                {
                    using (Transaction trans = Document.Database.TransactionManager.StartTransaction())
                    {
                        Entity e = trans.GetObject(Id, OpenMode.ForWrite) as Entity;
                        using (e)
                        {                            
                            e.TransformBy(matrix.RemoveScaling());
                        }
                        trans.Commit();
                    }
                }
            }
            catch (Exception e)
            {
                this.WriteMessage(e.Message);
            }
            
        }
        /// <summary>
        /// Opens the object even if it is already erased, then runs Database.Purge on a collection
        /// holding its id before erasing it.
        /// </summary>
        public void EraseDBObject(Entity ent)
        {
            var db = Document.Database;
                using (Document.LockDocument())
                {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    var dbObj = trans.GetObject(ent.ObjectId, OpenMode.ForWrite, true);
                    ObjectIdCollection objIds = new ObjectIdCollection();
                    objIds.Add(dbObj.Id);
                    db.Purge(objIds);
                    dbObj.Erase(true);
                    trans.Commit();
                }
                }
            // After the commit, the id of the erased entity is handed to Utils.SelectObjects.
            ObjectId[] OutputArray = new ObjectId[1] { ent.ObjectId };
            Autodesk.AutoCAD.Internal.Utils.SelectObjects(OutputArray);
        }
        /// <summary>
        /// The Point3d gives the axis direction from the world origin. Because the inverse is
        /// returned, the effective turn is by -angle. For example, axis (1,0,0) with 90 maps
        /// (0,1,0) to (0,0,-1).
        /// </summary>
        public Matrix3d RotationMatrix(Point3d rotationAxis, double angle)
        {
            Point3d fromAxis = new Point3d(0d, 0d, 0d);
            Vector3d axisVector = fromAxis.GetVectorTo(rotationAxis);
            Matrix3d rotationMatrix = Matrix3d.Rotation(angle * (Math.PI / 180.0), axisVector, new Point3d(0, 0, 0));
            return rotationMatrix.Inverse();
        }
        /// <summary>
        /// Returns one point-and-box entry per four-vertex polyline found in the exploded
        /// reference. For a block from CreateBlock this includes its origin marker and any vector
        /// polylines, all in world coordinates.
        /// </summary>
        public List<SELNOZOSinglePointAndBox> GetPointAndBoxInfoFromEntity(ObjectId blockId)
        {
            var res = new List<SELNOZOSinglePointAndBox>();
            var db = blockId.Database;
            using (Document.LockDocument())
            {
                using (var trans = db.TransactionManager.StartTransaction())
                {
                    // blockId must name a BlockReference, because blockRef is dereferenced without
                    // a check.
                    var blockRef = trans.GetObject(blockId, OpenMode.ForWrite) as BlockReference;
                    var currBlockRec = trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

                    using (DBObjectCollection itemCopies = new DBObjectCollection())
                    {
                        // Explode returns transformed copies that are not in the database.
                        // Non-polyline copies are never added and are released with the
                        // collection.
                        blockRef.Explode(itemCopies);

                        foreach (DBObject item in itemCopies)
                        {
                            if (item is Polyline3d)
                            {
                                SELNOZOSinglePointAndBox pointAndBox = new SELNOZOSinglePointAndBox();
                                var vpoly = item as Polyline3d;
                                // Polyline3d vertices can only be enumerated as ObjectIds once the
                                // polyline is database-resident, so each copy is appended to the
                                // current space temporarily.
                                currBlockRec.AppendEntity(vpoly);
                                trans.AddNewlyCreatedDBObject(item, true);
                                vpoly = trans.GetObject(item.ObjectId, OpenMode.ForWrite) as Polyline3d;
                                var enumerator = vpoly.GetEnumerator();
                                int vertCount = 0;
                                while (enumerator.MoveNext())
                                {
                                    var obj = (ObjectId)enumerator.Current;
                                    vertCount++;
                                }
                                // Only the marker layout is decoded: vertex 0 is the base point,
                                // vertices 1 to 3 are the X, Y and Z axis points. Polylines with
                                // any other vertex count are skipped.
                                if (vertCount == 4)
                                {
                                    var enumerator1 = vpoly.GetEnumerator();
                                    int counter = 0;
                                    Point3d xpt = Point3d.Origin;
                                    Point3d ypt = Point3d.Origin;
                                    Point3d zpt = Point3d.Origin;

                                    while (enumerator1.MoveNext())
                                    {
                                        var obj = (ObjectId)enumerator1.Current;
                                        var vpVert1 = (Autodesk.AutoCAD.DatabaseServices.PolylineVertex3d)trans.GetObject(obj, OpenMode.ForRead);
                                        switch (counter)
                                        {
                                            case 0:
                                                pointAndBox.Point = vpVert1.Position;
                                                break;
                                            case 1:
                                                xpt = vpVert1.Position;
                                                break;
                                            case 2:
                                                ypt = vpVert1.Position;
                                                break;
                                            case 3:
                                                zpt = vpVert1.Position;
                                                break;
                                            default:
                                                break;
                                        }
                                        counter++;
                                    }
                                    // Each axis point is passed through Normalize against the base
                                    // point before it forms the box.
                                    pointAndBox.Box = new SELNOZOBox(xpt.Normalize(pointAndBox.Point), ypt.Normalize(pointAndBox.Point), zpt.Normalize(pointAndBox.Point));
                                    res.Add(pointAndBox);
                                }
                                
                                // The temporary copy is erased. The transaction is never
                                // committed, so disposing it rolls back every temporary append and
                                // erase anyway.
                                vpoly.Erase();
                            }
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// blockId is a block definition, not a reference. A new reference is shown through
        /// BlockMovingRotating.Jig and added to model space only when the jig returns true;
        /// otherwise the transaction aborts.
        /// </summary>
        public void BlockJigging(ObjectId blockId)
        {
            Database db = Document.Database;
            using (var trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId,
                                                           OpenMode.ForRead);
                var btr = trans.GetObject(blockId, OpenMode.ForRead) as BlockTableRecord;

                if (btr != null)
                {
                    BlockReference bref = new BlockReference(new Point3d(0, 0, 0), btr.ObjectId);
                    if (BlockMovingRotating.Jig(bref))
                    {
                        var model = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                        model.AppendEntity(bref);
                        trans.AddNewlyCreatedDBObject(bref, true);
                        trans.Commit();
                    }
                    else
                        trans.Abort();
                }
            }
        }
        public ObjectId SelectItem(string Message = "")
        {
            ObjectId Id = ObjectId.Null;
            // The wildcard matches inserts whose block name contains SELNOZOBlock anywhere, which
            // covers names made by CreateBlock's default prefix.
            SelectionFilter filter = new SelectionFilter(new TypedValue[] { 
                    new TypedValue((int)DxfCode.Start, "INSERT"),
                    new TypedValue((int)DxfCode.BlockName, "*SELNOZOBlock*")
                });
            PromptSelectionOptions opts = new PromptSelectionOptions();
            opts.MessageForAdding = string.IsNullOrEmpty(Message) ? "\nSelect SELNOZO Item: " : Message;
            opts.SingleOnly = true;
            PromptSelectionResult res = Document.Editor.GetSelection(opts, filter);
            if (res.Status == PromptStatus.OK)
            {
                Id = res.Value[0].ObjectId;
            }
            return Id;
        }
        /// <summary>
        /// Returns an empty collection when the prompt is cancelled or fails. Otherwise it returns
        /// every selected id.
        /// </summary>
        public ObjectIdCollection SelectItems(string Message = "")
        {
            var Ids = new ObjectIdCollection();
            SelectionFilter filter = new SelectionFilter(new TypedValue[] {
                    new TypedValue((int)DxfCode.Start, "INSERT"),
                    new TypedValue((int)DxfCode.BlockName, "*SELNOZOBlock*")
                });
            PromptSelectionOptions opts = new PromptSelectionOptions();
            opts.MessageForAdding = string.IsNullOrEmpty(Message) ? "\nSelect SELNOZO Items: " : Message;
            opts.SingleOnly = false;
            PromptSelectionResult res = Document.Editor.GetSelection(opts, filter);
            if (res.Status == PromptStatus.OK)
            {
                Ids = new ObjectIdCollection(res.Value.GetObjectIds());
            }
            return Ids;
        }
        /// <summary>
        /// "WCS" resets to the world system. "ISO" maps (x, y, z) to (x, -z, y), a quarter turn
        /// about X. Any other value reapplies the current UCS unchanged. The regen runs in every
        /// case.
        /// </summary>
        public void RestoreUCS(string ucs)
        {
            var matrix = Document.Editor.CurrentUserCoordinateSystem;
            switch (ucs)
            {
                case "WCS":
                    matrix = Matrix3d.Identity;
                    break;
                case "ISO":
                    matrix = new Matrix3d(new double[] { 1, 0, 0, 0, 0, 0, -1, 0, 0, 1, 0, 0, 0, 0, 0, 1 });
                    break;
                default:
                    break;
            }
            Document.Editor.CurrentUserCoordinateSystem = matrix;
            Document.Editor.Regen();
        }
        /// <summary>
        /// Registers the "SELNOZOApplication" name only if it is absent, so repeated calls add
        /// nothing new.
        /// </summary>
        public void AddRegAppTableRecord()
        {
            Database acCurDb = Document.Database;
            using (Transaction trans = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                RegAppTable rat = trans.GetObject(acCurDb.RegAppTableId, OpenMode.ForRead) as RegAppTable;

                if (!rat.Has("SELNOZOApplication"))
                {
                    rat.UpgradeOpen();

                    RegAppTableRecord ratr = new RegAppTableRecord();
                    ratr.Name = "SELNOZOApplication";

                    rat.Add(ratr);
                    trans.AddNewlyCreatedDBObject(ratr, true);
                }

                trans.Commit();
            }
        }

        /// <summary>
        /// The text uses MText codes: {\C1;…} and {\C2;…} colour the name and order code with
        /// colour indices 1 and 2, and \P starts a new line. With name, size and line name enabled,
        /// a StandardLength item named N with Size.A 500 on line L1 gives "{\C1;N}\P500mm- L1".
        /// </summary>
        public string GetLeaderContent(SELNOZOItem Item)
        {
            var settings = new SettingsManager().GetPluginSettings();
            var res = settings.AddProductNameToItem ? $"{{\\C1;{Item.Name}}}\\P" : "";
            res += settings.AddProductCodeToItem ? $"{{\\C2;{Item.OrderCode}}}\\P" : "";
            switch (Item.Type)
            {
                case ProductTypes.StandardLength:
                case ProductTypes.StandardLengthBoltOn:
                case ProductTypes.NonStandardLength:                
                case ProductTypes.NonStandardLengthBoltOn:
                case ProductTypes.HorizontalExpansion:
                case ProductTypes.VerticalExpansion:
                case ProductTypes.MechanicalExpansion:
                case ProductTypes.Transposition:
                case ProductTypes.CastResinTransformer:
                case ProductTypes.PanelTransformer:
                case ProductTypes.FeedUnit:
                    res += settings.AddProductSizeToItem ? $"{Item.Size.A}mm" : "";
                    break;
                case ProductTypes.HorizontalElbow:
                case ProductTypes.VerticalElbow:
                case ProductTypes.HorizontalT:
                case ProductTypes.VerticalT:
                case ProductTypes.Reduction:
                case ProductTypes.HorizontalPanelTransformer:
                case ProductTypes.VerticalPanelTransformer:
                case ProductTypes.CenterFeedUnit:
                    // Two-dimension types print A and B; offsets add C as well. Types not listed
                    // get no size text.
                    res += settings.AddProductSizeToItem ? $"{Item.Size.A}mm X {Item.Size.B}mm" : "";
                    break;
                case ProductTypes.HorizontalOffset:
                case ProductTypes.VerticalOffset:
                    res += settings.AddProductSizeToItem ? $"{Item.Size.A}mm X {Item.Size.B}mm X {Item.Size.C}mm" : "";
                    break;
                default:
                    break;
            }

            res += settings.AddLineNameToItem ? $"- {Item.LineName}" : "";
            res += settings.AddPartNumberToItem ? $"- ({Item.LineOrder})" : "";
            return res;
        }
        /// <summary>
        /// Creates a white layer and makes it current only when the name is new. An existing layer
        /// is left alone and the current layer stays as it was. The name is returned unchanged in
        /// both cases.
        /// </summary>
        public string CreateLayer(string layername)
        {

            Database db = Document.Database;

                Transaction trans;


                using (trans = db.TransactionManager.StartTransaction())
                {
                    var lt = (LayerTable)trans.GetObject(db.LayerTableId, OpenMode.ForRead);
                    var ltr = new LayerTableRecord();
                    if (!lt.Has(layername))
                    {
                        ltr.Name = layername;
                        ltr.Color = Color.FromColor(System.Drawing.Color.White);


                        lt.UpgradeOpen();

                        ObjectId newId = lt.Add(ltr);

                        trans.AddNewlyCreatedDBObject(ltr, true);

                        db.Clayer = newId;
                    }

                    trans.Commit();
                }

            return layername;
            
           
        }
        /// <summary>
        /// Each axis vector runs from point to the point built from that box axis at length 1. The
        /// matrix maps the world frame onto the box frame placed at point.
        /// </summary>
        public Matrix3d CreateMatrixAtPoint(SELNOZOBox box, Point3d point)
        {
            var xpt = box.XAxis.ToPoint3d(1).AddPointTo(point);
            var ypt = box.YAxis.ToPoint3d(1).AddPointTo(point);
            var zpt = box.ZAxis.ToPoint3d(1).AddPointTo(point);
            return Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, point, point.GetVectorTo(xpt), point.GetVectorTo(ypt), point.GetVectorTo(zpt));
        }
        /// <summary>
        /// Returns point plus offset times the chosen box axis. Any axis string other than "X" or
        /// "Y" uses Z. For example, point (10,0,0), box XAxis (0,1,0), offset 5 and "X" give
        /// (10,5,0).
        /// </summary>
        public Point3d CalculatePointAt(Point3d point, SELNOZOBox box, double offset, string axis = "Z")
        {
            double x = 0;
            double y = 0;
            double z = 0;
            switch (axis)
            {
                case "X":
                    x = box.XAxis.X * offset;
                    y = box.XAxis.Y * offset;
                    z = box.XAxis.Z * offset;
                    break;
                case "Y":
                    x = box.YAxis.X * offset;
                    y = box.YAxis.Y * offset;
                    z = box.YAxis.Z * offset;
                    break;
                default:
                    x = box.ZAxis.X * offset;
                    y = box.ZAxis.Y * offset;
                    z = box.ZAxis.Z * offset;
                    break;
            }
           
            Point3d res = new Point3d(point.X + x, point.Y + y, point.Z + z);

           

            return res;
        }

        /// <summary>
        /// Acts only when the CVPORT system variable is not 2. SendStringToExecute queues the view
        /// command to run after the current command, so it has not run yet when the viewports are
        /// refreshed.
        /// </summary>
        public void ChangeViewPort()
        {
            if (Convert.ToInt32(Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("CVPORT")) != 2)
            {
                using (Document.LockDocument())
                {
                    Document.SendStringToExecute("-view _swiso\n", true, false, true);
                    Document.Editor.UpdateTiledViewportsFromDatabase();
                }

                ZoomAll();
            }
        }
        /// <summary>
        /// The zoom is likewise queued and runs after the current command ends.
        /// </summary>
        public void ZoomAll()
        {
            using (Document.LockDocument())
            {
                Document.SendStringToExecute("_zoom _all\n", true, false, true);
                Document.Editor.UpdateScreen();
            }
        }
        /// <summary>
        /// Takes the Z axis of the matrix's coordinate system and returns the object coordinate
        /// system built from it by MakeOcs.
        /// </summary>
        public Matrix3d GetCurrentUcsZAxis(Matrix3d matrix)
        {
            var z = matrix.CoordinateSystem3d.Zaxis;
            return this.MakeOcs(z);
        }
        /// <summary>
        /// Follows the arbitrary axis rule. When the normal lies within 1/64 of world Z in both X
        /// and Y, the X axis comes from world Y × normal; otherwise it comes from world Z × normal.
        /// Y is then normal × X. The rows of the matrix are X, Y and the normal, with no
        /// translation.
        /// </summary>
        public Matrix3d MakeOcs(Vector3d zdir)
        {
            double dblAmt1 = 1.0 / 64.0;

            zdir = zdir.GetNormal();

            Vector3d x, y, n;

            if ((Math.Abs(zdir.X) < dblAmt1) && (Math.Abs(zdir.Y) < dblAmt1))
            {
                n = Vector3d.YAxis;
                n = n.CrossProduct(zdir);
                y = n.GetNormal();
            }
            else
            {
                n = Vector3d.ZAxis;
                n = n.CrossProduct(zdir);
                y = n.GetNormal();
            }

            x = y;
            n = zdir.CrossProduct(x);
            y = n.GetNormal();

            return (new Matrix3d(new double[16]
                { x.X,    x.Y,    x.Z,    0.0,
              y.X,    y.Y,    y.Z,    0.0,
              zdir.X, zdir.Y, zdir.Z, 0.0,
              0.0,    0.0,    0.0,    1.0 }));
        }
        /// <summary>
        /// Returns ids of block references found in the whole drawing, not block definitions. By
        /// default only names starting with "SELNOZOBlock_" match; IncludeAllElement widens this to
        /// any name starting with "SELNOZOBlock". The collection is empty when nothing matches.
        /// </summary>
        public ObjectIdCollection GetAllSELNOZOBlockRecords(bool IncludeAllElement = false)
        {
            var res = new ObjectIdCollection();
            var ed = Document.Editor;
            SelectionFilter filter = new SelectionFilter(new TypedValue[] {
                    new TypedValue((int)DxfCode.Start, "INSERT"),
                    new TypedValue((int)DxfCode.BlockName, IncludeAllElement ? "SELNOZOBlock*" : "SELNOZOBlock_*")
                });

            PromptSelectionResult res1 = ed.SelectAll(filter);
            if (res1.Status == PromptStatus.OK)
            {
                foreach (var item in res1.Value)
                {
                    res.Add(item.ObjectId);
                }
            }
            return res;
        }

        /// <summary>
        /// Surrounds the message with newlines so it stands on its own line in the command window.
        /// </summary>
        public void WriteMessage(string message)
        {
            Document.Editor.WriteMessage($"{System.Environment.NewLine}{message}{System.Environment.NewLine}");
        }
        /// <summary>
        /// Adds the MText to model space at point. Errors are written to the command line instead
        /// of being thrown.
        /// </summary>
        public void CreateSimpleText(string text, Point3d point)
        {

            try
            {
                using (Document.LockDocument())
                {
                    Database db = Document.Database;
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId,
                                                                   OpenMode.ForRead);
                        BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                        using (MText txt = new MText())
                        {
                            txt.Location = point;
                            txt.Contents = text;
                            btr.AppendEntity(txt);
                            trans.AddNewlyCreatedDBObject(txt, true);
                        }
                        trans.Commit();
                    }
                }
                
            }
            catch (System.Exception Err)
            {
                WriteMessage(Err.Message);
            }
        }

        /// <summary>
        /// Reads the first text-typed value (DxfCode.Text) stored under name in the drawing's named
        /// objects dictionary. A missing key makes GetAt throw, which is caught, so the method
        /// returns an empty string.
        /// </summary>
        public string GetNamedObjectValue(string name)
        {
            string res = string.Empty;
            try
            {
                if (Document == null)
                    return string.Empty;
                Database db = Document.Database;

                using (Document.LockDocument())
                {
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        DBDictionary dict = (DBDictionary)trans.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                                              
                        ObjectId xrecId = dict.GetAt(name);                 

                        Xrecord xrec = (Xrecord)trans.GetObject(xrecId, OpenMode.ForRead);
                        foreach (var item in xrec.Data)
                        {
                            if(item.TypeCode == (int)(DxfCode.Text))
                            {
                                res = item.Value.ToString();
                                break;
                            }
                        }

                        trans.Commit();
                    }
                }

            }
            catch 
            {
            }

            return res;
        }
        /// <summary>
        /// Stores value as a single text entry, which is the form GetNamedObjectValue reads back.
        /// It returns false after writing the error message if anything fails.
        /// </summary>
        public bool SetNamedObjectValue(string name, string value)
        {
            Database db = Document.Database;
            Editor ed = Document.Editor;
            try
            {
                using (Document.LockDocument())
                {
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        DBDictionary dict = (DBDictionary)trans.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);

                        using (Xrecord xrec = new Xrecord())
                        {
                            xrec.Data = new ResultBuffer(new TypedValue((int)DxfCode.Text, value));
                            // SetAt replaces any existing entry under the same key, so each name
                            // holds one value.
                            dict.SetAt(name, xrec);
                            trans.AddNewlyCreatedDBObject(xrec, true);
                        }
                        trans.Commit();
                    }
                }
               
             }
            catch (System.Exception Err) 
            {
                ed.WriteMessage(Err.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// In a layout, the paper space viewport id equals the editor's current viewport only when
        /// no floating viewport is active.
        /// </summary>
        public bool IsPaperSpace(Database db)
        {
            if (db.TileMode == true)
            {
                // If TileMode is true, we're in Model Space
                return false;
            }

            // Check if current viewport is the active one in paper space
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            if (db.PaperSpaceVportId == ed.CurrentViewportObjectId)
            {
                // If CurrentViewportObjectId matches active viewport, we're in Paper Space
                return true;
            }
            else
            {
                // If CurrentViewportObjectId doesn't match active viewport, we're talking about a VPort
                return false;
            }
        }
        /// <summary>
        /// The returned matrix maps UCS coordinates into world coordinates, using the paper or
        /// model UCS origin and X and Y axes stored in the database, with Z taken as X×Y.
        /// </summary>
        public Matrix3d GetUcsMatrix(Database db)
        {
            // Get UCS based on whether we're in Model Space or Paper Space
            Point3d Origin;
            Vector3d Xdir, Ydir;
            if (IsPaperSpace(db))
            {
                // If using Paper Space, use Paper Space UCS
                Origin = db.Pucsorg;
                Xdir = db.Pucsxdir;
                Ydir = db.Pucsydir;
            }
            else
            {
                // Otherwise use UCS
                Origin = db.Ucsorg;
                Xdir = db.Ucsxdir;
                Ydir = db.Ucsydir;
            }

            // Calculate Zdir based on X and Y
            Vector3d Zdir = Xdir.CrossProduct(Ydir);

            return Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis,
                                                  Origin, Xdir, Ydir, Zdir);

        }
        /// <summary>
        /// Uses the working database, not necessarily the active document. With the UCS origin at
        /// (100,0,0) and world-aligned axes, (1,2,3) becomes (101,2,3).
        /// </summary>
        public Point3d UcsToWcs(Point3d pt)
        {
            Matrix3d UCS2WCS = this.GetUcsMatrix(HostApplicationServices.WorkingDatabase);
            return pt.TransformBy(UCS2WCS);
        }

        /// <summary>
        /// Builds up to two copies of the leader content, one on each side of the profile, sized by
        /// the plugin's TextSize setting.
        /// </summary>
        public List<MText> GetLeaderTexts(SELNOZOItem Item, ProductProfileSize profileSize)
        {
            var settings = new SettingsManager().GetPluginSettings();

            var ltAll = new List<MText>();
            var res0 = new MText();
            var res1 = new MText();
            Point3d p1 = Point3d.Origin;
            Point3d p2 = Point3d.Origin;
            res1.SetDatabaseDefaults();
            res1.Location = Point3d.Origin;
            res1.Contents = GetLeaderContent(Item);
            res1.TextHeight = settings.TextSize;

            // GS text is turned +90 degrees about X and then -90 degrees about Y, and placed at
            // (-55, -Height/2, 40). Other series are turned only about Y and placed at (-Width/2,
            // 55, 40).
            if (Item.Serie == ProductSeries.GS)
            {
                Matrix3d rotationMatrixPoint3dX = Matrix3d.Rotation((90 * (Math.PI / 180.0)), Vector3d.XAxis, Point3d.Origin);
                res1.TransformBy(rotationMatrixPoint3dX);             
                Matrix3d rotationMatrixPoint3dY = Matrix3d.Rotation((-90 * (Math.PI / 180.0)), Vector3d.YAxis, Point3d.Origin);
                res1.TransformBy(rotationMatrixPoint3dY);

                p1 = new Point3d(-55, -profileSize.Height / 2, 40);
                p2 = new Point3d(55, profileSize.Height / 2, 40);

                var dispalText1 = Point3d.Origin.GetVectorTo(p1);
                res1.TransformBy(Matrix3d.Displacement(dispalText1));
            }
            else
            {
                Matrix3d rotationMatrixPoint3dY = Matrix3d.Rotation((-90 * (Math.PI / 180.0)), Vector3d.YAxis, Point3d.Origin);
                res1.TransformBy(rotationMatrixPoint3dY);


                p1 = new Point3d(-profileSize.Width / 2, 55, 40);
                p2 = new Point3d(profileSize.Width / 2, -55, 40);

                var dispalText1 = Point3d.Origin.GetVectorTo(p1);
                res1.TransformBy(Matrix3d.Displacement(dispalText1));
            }

            // The mirrored copy is turned half a turn about Z around p1 and then moved by the
            // vector from p1 to p2. For GS with Height 60 that vector is (110, 60, 0).
            res0 = (MText)res1.Clone();
            res0.TransformBy(Matrix3d.Rotation((180 * (Math.PI / 180.0)), Vector3d.ZAxis, p1));
            var displayText = p1.GetVectorTo(p2);
            res0.TransformBy(Matrix3d.Displacement(displayText));

            // "Left" keeps only the first copy, "Right" only the mirrored one, and "Both" keeps
            // both. Any other setting returns an empty list.
            if(settings.TextPosition == "Left")
            {
                ltAll.Add(res1);
            }
            else if(settings.TextPosition == "Right")
            {
                ltAll.Add(res0);
            }
            else if(settings.TextPosition == "Both")
            {
                ltAll.Add(res1);
                ltAll.Add(res0);
            }

            return ltAll;
        }
        #region Events & EventHandlers
        /// <summary>
        /// Signature of OnBlockModified. It carries the SELNOZOItem recovered from the modified
        /// entity alongside the usual sender and event arguments.
        /// </summary>
        public delegate void BlockModifiedHandler(object sender, SELNOZOItem item, System.EventArgs e);
        #endregion
    }
}
