// Stand-in for AutoCAD's .NET API (Autodesk.AutoCAD.DatabaseServices entities), written from the plug-in's calls: entities keep their points and transform them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum Poly3dType
    {
        SimplePoly = 0
    }

    public enum BooleanOperationType
    {
        BoolUnite = 0
    }

    public enum ContentType
    {
        MTextContent = 2
    }

    public enum LeaderType
    {
        SplineLeader = 2
    }

    public enum SweepOptionsAlignOption
    {
        AlignSweepEntityToPath = 1
    }

    public abstract class Entity : DBObject
    {
        protected Entity()
        {
            Layer = HostApplicationServices.Active?.CurrentLayerName ?? "0";
        }

        public int ColorIndex { get; set; } = 256;
        public string Layer { get; set; }
        public bool Visible { get; set; } = true;

        internal virtual string DxfName => GetType().Name.ToUpperInvariant();

        // The points the host's LIST shows.
        internal virtual IEnumerable<Point3d> Points => Enumerable.Empty<Point3d>();

        public void SetDatabaseDefaults() => SetDatabaseDefaults(HostApplicationServices.WorkingDatabase);

        public void SetDatabaseDefaults(Database db)
        {
            // Only the layer and colour are set here, and the colour is always 256; AutoCAD's
            // SetDatabaseDefaults also takes the database's current colour, linetype, linetype
            // scale, lineweight and plot style.
            Layer = db.CurrentLayerName;
            ColorIndex = 256;
        }

        public void TransformBy(Matrix3d transform)
        {
            Apply(transform);
            OnModified();
        }

        internal abstract void Apply(Matrix3d m);
    }

    public abstract class Curve : Entity
    {
        public virtual Point3d StartPoint => Points.First();

        /// <summary>
        /// Curves other than Line throw here, while AutoCAD evaluates the parameter for every curve
        /// type.
        /// </summary>
        public virtual Point3d GetPointAtParameter(double value) => throw new NotSupportedException();

        public virtual DBObjectCollection GetOffsetCurves(double offsetDist) => throw new NotSupportedException();
    }

    public class Line : Curve
    {
        private Point3d start, end;

        public Line(Point3d pointer1, Point3d pointer2)
        {
            start = pointer1;
            end = pointer2;
        }

        internal override IEnumerable<Point3d> Points => new[] { start, end };

        // A line's parameter is the distance from its start point.
        public override Point3d GetPointAtParameter(double value) => start.Add(start.GetVectorTo(end).GetNormal().MultiplyBy(value));

        // A positive distance offsets to the right of the line, in the XY plane.
        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            var side = start.GetVectorTo(end).CrossProduct(Vector3d.ZAxis).GetNormal().MultiplyBy(offsetDist);
            var result = new DBObjectCollection();
            result.Add(new Line(start.Add(side), end.Add(side)));
            return result;
        }

        internal override void Apply(Matrix3d m)
        {
            start = start.TransformBy(m);
            end = end.TransformBy(m);
        }
    }

    public class Polyline : Curve
    {
        internal List<Point3d> Vertices = new List<Point3d>();

        public Vector3d Normal { get; private set; } = Vector3d.ZAxis;

        internal override IEnumerable<Point3d> Points => Vertices;

        public Point3d GetPoint3dAt(int value) => Vertices[value];

        internal override void Apply(Matrix3d m)
        {
            Vertices = Vertices.Select(p => p.TransformBy(m)).ToList();
            Normal = Normal.TransformBy(m).GetNormal();
        }
    }

    public class Polyline3d : Curve, IEnumerable
    {
        internal List<PolylineVertex3d> Vertices;

        public Polyline3d(Poly3dType polyType, Point3dCollection vertices, bool closed)
        {
            // The type and the closed flag are ignored, so the polyline stays open; AutoCAD keeps
            // both, and a closed 3D polyline gets a segment back to its first vertex.
            Vertices = vertices.Cast<Point3d>().Select(p => new PolylineVertex3d(p)).ToList();
        }

        internal override string RxName => "AcDb3dPolyline";
        internal override string DxfName => "POLYLINE";
        internal override IEnumerable<Point3d> Points => Vertices.Where(v => !v.IsErased).Select(v => v.Position);

        // The vertices' ObjectIds, once the polyline is in a database.
        public IEnumerator GetEnumerator() => Vertices.Where(v => !v.IsErased).Select(v => v.ObjectId).ToList().GetEnumerator();

        internal override void OnAdded()
        {
            foreach (var v in Vertices)
                Database.Add(v, this);
        }

        internal override void Apply(Matrix3d m)
        {
            foreach (var v in Vertices)
                v.Position = v.Position.TransformBy(m);
        }

        internal override void CopyDeep() => Vertices = Vertices.Select(v => (PolylineVertex3d)v.Clone()).ToList();
    }

    public class PolylineVertex3d : Entity
    {
        internal PolylineVertex3d(Point3d position)
        {
            Position = position;
        }

        public Point3d Position { get; internal set; }

        internal override string RxName => "AcDb3dPolylineVertex";
        internal override string DxfName => "VERTEX";
        internal override IEnumerable<Point3d> Points => new[] { Position };

        internal override void Apply(Matrix3d m) => Position = Position.TransformBy(m);
    }

    public class Circle : Curve
    {
        private Point3d center;
        private Vector3d normal;
        private readonly double radius;

        public Circle(Point3d center, Vector3d normal, double radius)
        {
            this.center = center;
            this.normal = normal.GetNormal();
            this.radius = radius;
        }

        /// <summary>
        /// With the centre as its only point, StartPoint returns the centre here; in AutoCAD a
        /// circle's start point lies on its circumference.
        /// </summary>
        internal override IEnumerable<Point3d> Points => new[] { center };

        internal override void Apply(Matrix3d m)
        {
            center = center.TransformBy(m);
            normal = normal.TransformBy(m).GetNormal();
        }
    }

    public class Face : Entity
    {
        private Point3d[] vertices = new Point3d[4];

        public Face()
        {
        }

        public Face(Point3d pointer1, Point3d pointer2, Point3d pointer3, Point3d pointer4, bool edge1Visibility, bool edge2Visibility,
            bool edge3Visibility, bool edge4Visibility)
        {
            // The four edge-visibility flags are dropped; AutoCAD stores them on the face.
            vertices = new[] { pointer1, pointer2, pointer3, pointer4 };
        }

        internal override string DxfName => "3DFACE";
        internal override IEnumerable<Point3d> Points => vertices;

        public void SetVertexAt(short index, Point3d point) => vertices[index] = point;

        internal override void Apply(Matrix3d m) => vertices = vertices.Select(p => p.TransformBy(m)).ToArray();

        internal override void CopyDeep() => vertices = (Point3d[])vertices.Clone();
    }

    public class MText : Entity
    {
        public Point3d Location { get; set; }
        public string Contents { get; set; }
        public double TextHeight { get; set; }

        internal override IEnumerable<Point3d> Points => new[] { Location };

        /// <summary>
        /// Only the location moves; AutoCAD also rotates the text direction and scales the text
        /// height with the matrix.
        /// </summary>
        internal override void Apply(Matrix3d m) => Location = Location.TransformBy(m);
    }

    public class DBPoint : Entity
    {
        private Point3d position;

        public DBPoint(Point3d position)
        {
            this.position = position;
        }

        internal override string RxName => "AcDbPoint";
        internal override string DxfName => "POINT";
        internal override IEnumerable<Point3d> Points => new[] { position };

        internal override void Apply(Matrix3d m) => position = position.TransformBy(m);
    }

    public class AlignedDimension : Entity
    {
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d DimLinePoint { get; set; }
        public string DimensionText { get; set; }

        internal override string DxfName => "DIMENSION";
        internal override IEnumerable<Point3d> Points => new[] { XLine1Point, XLine2Point, DimLinePoint };

        internal override void Apply(Matrix3d m)
        {
            XLine1Point = XLine1Point.TransformBy(m);
            XLine2Point = XLine2Point.TransformBy(m);
            DimLinePoint = DimLinePoint.TransformBy(m);
        }
    }

    public class MLeader : Entity
    {
        public ContentType ContentType { get; set; }
        public MText MText { get; set; }
        public LeaderType LeaderLineType { get; set; }
        private List<Point3d> leaderPoints = new List<Point3d>();

        // A leader line from the point to the text; returns its index.
        public int AddLeaderLine(Point3d point)
        {
            leaderPoints.Add(point);
            return leaderPoints.Count - 1;
        }

        internal override string DxfName => "MULTILEADER";
        internal override IEnumerable<Point3d> Points => leaderPoints;

        internal override void Apply(Matrix3d m)
        {
            MText?.TransformBy(m);
            leaderPoints = leaderPoints.Select(p => p.TransformBy(m)).ToList();
        }

        internal override void CopyDeep() => leaderPoints = new List<Point3d>(leaderPoints);
    }

    public abstract class DBText : Entity
    {
        public Point3d Position { get; set; }
        public string TextString { get; set; }
        public double Height { get; set; }
        public bool IsMirroredInX { get; set; }

        internal override IEnumerable<Point3d> Points => new[] { Position };

        internal override void Apply(Matrix3d m) => Position = Position.TransformBy(m);
    }

    public class AttributeDefinition : DBText
    {
        public AttributeDefinition(Point3d position, string text, string tag, string prompt, ObjectId style)
        {
            // The style argument is ignored, unlike AutoCAD, which sets the attribute's text style
            // from it.
            Position = position;
            TextString = text;
            Tag = tag;
            Prompt = prompt;
        }

        internal string Tag { get; }
        internal string Prompt { get; }
        public bool Verifiable { get; set; }
        public bool LockPositionInBlock { get; set; }
        public bool Constant { get; set; }

        internal override string DxfName => "ATTDEF";
    }

    public class AttributeReference : DBText
    {
        internal override string DxfName => "ATTRIB";

        public void SetAttributeFromBlock(AttributeDefinition attributeDefinition, Matrix3d blockTransform)
        {
            // Only position, text, height and layer are copied; AutoCAD also copies the
            // definition's other properties, such as its tag and text style.
            Position = attributeDefinition.Position.TransformBy(blockTransform);
            TextString = attributeDefinition.TextString;
            Height = attributeDefinition.Height;
            Layer = attributeDefinition.Layer;
        }
    }

    public class AttributeCollection
    {
        private readonly BlockReference owner;
        internal readonly List<ObjectId> Ids = new List<ObjectId>();

        internal AttributeCollection(BlockReference owner)
        {
            this.owner = owner;
        }

        public ObjectId AppendAttribute(AttributeReference attributeReference)
        {
            var id = (owner.Database ?? throw new InvalidOperationException("eNoDatabase")).Add(attributeReference, owner);
            Ids.Add(id);
            return id;
        }
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            BlockTableRecord = blockTableRecord;
            BlockTransform = Matrix3d.Displacement(Point3d.Origin.GetVectorTo(position));
            AttributeCollection = new AttributeCollection(this);
        }

        public ObjectId BlockTableRecord { get; }
        public Matrix3d BlockTransform { get; private set; }
        public AttributeCollection AttributeCollection { get; private set; }
        public Point3d Position
        {
            get => BlockTransform.CoordinateSystem3d.Origin;
            set => Apply(Matrix3d.Displacement(Position.GetVectorTo(value)));
        }
        internal string Name => (BlockTableRecord.Find() as BlockTableRecord)?.Name;

        internal override string DxfName => "INSERT";
        internal override IEnumerable<Point3d> Points => new[] { Position };

        // Copies of the block definition's entities, in order, placed by this reference's transform.
        public void Explode(DBObjectCollection entitySet)
        {
            var definition = BlockTableRecord.Find() as BlockTableRecord ?? throw new InvalidOperationException("eInvalidInput");
            foreach (var id in definition.Live)
            {
                var copy = (Entity)id.Find().Clone();
                copy.TransformBy(BlockTransform);
                entitySet.Add(copy);
            }
        }

        internal override void Apply(Matrix3d m)
        {
            BlockTransform = m * BlockTransform;
            foreach (var id in AttributeCollection.Ids)
                (id.Find() as Entity)?.TransformBy(m);
        }

        internal override void Unlink(ObjectId child)
        {
            base.Unlink(child);
            AttributeCollection.Ids.Remove(child);
        }

        internal override void CopyDeep() => AttributeCollection = new AttributeCollection(this);
    }

    public class Region : Entity
    {
        private List<Entity> curves;

        private Region(IEnumerable<Entity> curves)
        {
            this.curves = curves.Select(c => (Entity)c.Clone()).ToList();
        }

        internal override IEnumerable<Point3d> Points => curves.SelectMany(c => c.Points);

        // One region bounded by the given curves; it keeps copies of them as its profile.
        public static DBObjectCollection CreateFromCurves(DBObjectCollection curveSegments)
        {
            // All the curves go into a single region; AutoCAD builds one region for each closed
            // loop the curves form.
            var result = new DBObjectCollection();
            result.Add(new Region(curveSegments.Cast<Entity>()));
            return result;
        }

        internal override void Apply(Matrix3d m) => curves.ForEach(c => c.TransformBy(m));

        internal override void CopyDeep() => curves = curves.Select(c => (Entity)c.Clone()).ToList();
    }

    // What a solid was made from: a box (size and placement) or a profile moved along a path.
    internal class SolidPart
    {
        public string Kind;
        public Vector3d Size;
        public Matrix3d Transform = Matrix3d.Identity;
        public Entity Profile, Path;

        public SolidPart Copy() => new SolidPart
        {
            Kind = Kind, Size = Size, Transform = Transform, Profile = (Entity)Profile?.Clone(), Path = (Entity)Path?.Clone()
        };

        public void Apply(Matrix3d m)
        {
            Transform = m * Transform;
            Profile?.TransformBy(m);
            Path?.TransformBy(m);
        }
    }

    public class Solid3d : Entity
    {
        internal List<SolidPart> Parts = new List<SolidPart>();

        internal override string RxName => "AcDb3dSolid";
        internal override string DxfName => "3DSOLID";
        internal override IEnumerable<Point3d> Points => Parts.SelectMany(p => p.Path?.Points ?? new[] { p.Transform.CoordinateSystem3d.Origin });

        // A box centred on the origin.
        public void CreateBox(double xLen, double yLen, double zLen)
        {
            Parts = new List<SolidPart> { new SolidPart { Kind = "box", Size = new Vector3d(xLen, yLen, zLen) } };
        }

        public void ExtrudeAlongPath(Region region, Curve path, double taperAngle)
        {
            // The taper angle is ignored; AutoCAD narrows or widens the extrusion by it.
            Parts = new List<SolidPart> { new SolidPart { Kind = "extrusion", Profile = (Entity)region.Clone(), Path = (Entity)path.Clone() } };
        }

        public void CreateSweptSolid(Entity sweepEntity, Entity pathEntity, SweepOptions sweepOptions)
        {
            // The sweep options are not read, while AutoCAD uses them for alignment, base point
            // and banking.
            Parts = new List<SolidPart> { new SolidPart { Kind = "sweep", Profile = (Entity)sweepEntity.Clone(), Path = (Entity)pathEntity.Clone() } };
        }

        // The other solid is merged into this one and left empty, as AutoCAD does.
        public void BooleanOperation(BooleanOperationType operation, Solid3d solid)
        {
            Parts.AddRange(solid.Parts);
            solid.Parts = new List<SolidPart>();
        }

        internal override void Apply(Matrix3d m) => Parts.ForEach(p => p.Apply(m));

        internal override void CopyDeep() => Parts = Parts.Select(p => p.Copy()).ToList();
    }

    public class SweepOptions
    {
    }

    public class SweepOptionsBuilder
    {
        public SweepOptionsAlignOption Align { get; set; }
        public Point3d BasePoint { get; set; }
        public bool Bank { get; set; }

        /// <summary>
        /// The builder's values are dropped, so every SweepOptions here is empty, unlike AutoCAD's,
        /// which carry them.
        /// </summary>
        public SweepOptions ToSweepOptions() => new SweepOptions();
    }
}
