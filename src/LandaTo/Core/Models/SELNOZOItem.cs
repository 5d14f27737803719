/*
 * Describes one placed product: catalog codes and names, its series, type and orientation enums,
 * its size and size limits, price and weight, its line membership, its orientation box and its
 * geometry points. The constructor creates the size, box and point-list members and sets LineName
 * to empty and LineOrder to "0", so these are never null on a new item; the other strings start
 * null. LineOrder is stored as text. GetLineOrder and GetNextLineOrder read it as a number, and
 * GetAttributes turns the identifying texts into block attribute definitions.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using LandaTo.Models.Enums;
using System.Collections.Generic;

namespace LandaTo.Core.Models
{
    public class SELNOZOItem
    {
        public string OrderId { get; set; }
        public string OrderCode { get; set; }
        public string StockCode { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public string Unit { get; set; }
        public string Version { get; set; }
        public ProductSeries Serie { get; set; }
        public ProductConductives Conductive { get; set; }
        public ProductTypes Type { get; set; }
        public ProductDirection Direction { get; set; }
        public ProductRotation Rotation { get; set; }
        public int Stream { get; set; }
        public bool Connection { get; set; }
        public double Angle { get; set; }
        public double NeutralSideRotation { get; set; }
        public double RootNeutralSideRotation { get; set; }
        public SELNOZOSize Size { get; set; }
        public SELNOZOSize Min { get; set; }
        public SELNOZOSize Max { get; set; }
        public decimal Price { get; set; }
        public string PriceUnit { get; set; }
        public decimal Weight { get; set; }
        public string LineName { get; set; }
        public string LineOrder { get; set; }
        public SELNOZOBox ObjectBox { get; set; }
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public Point3d EndPointFromOrigin { get; set; }
        public List<SELNOZOPoint3d> Points { get; set; }
        public List<SELNOZOPoint3d> PointsFromOrigins { get; set; }

        /// <summary>
        /// Recomputed from Serie, Direction and Rotation on every read; it has no stored value of
        /// its own.
        /// </summary>
        public string RotationAxis => SELNOZOArxUtil.GetRotationAxis(Serie, Direction, Rotation);

        public SELNOZOItem()
        {
            Size = new SELNOZOSize();
            Min = new SELNOZOSize();
            Max = new SELNOZOSize();
            ObjectBox = new SELNOZOBox();
            Points = new List<SELNOZOPoint3d>();
            PointsFromOrigins = new List<SELNOZOPoint3d>();
            LineName = "";
            LineOrder = "0";
        }

        public int GetLineOrder()
        {
            // The TryParse result is ignored. Empty or non-numeric text leaves lineOrder at 0, so
            // "abc" gives 0 and GetNextLineOrder then returns "1".
            int.TryParse(LineOrder, out int lineOrder);
            return lineOrder;
        }

        public string GetNextLineOrder()
        {
            // Returns the following order as text; for example, LineOrder "4" gives "5".
            return (GetLineOrder() + 1).ToString();
        }

        public List<AttributeDefinition> GetAttributes(ObjectId textStyle)
        {
            // Each key serves as both the attribute tag and its prompt.
            var values = new Dictionary<string, string>
            {
                { "ORDERCODE", OrderCode },
                { "STOCKCODE", StockCode },
                { "NAME", Name },
                { "LINENAME", LineName },
                { "LINEORDER", LineOrder }
            };

            var attributes = new List<AttributeDefinition>();
            foreach (var value in values)
            {
                // A null value becomes an empty string. Every definition is placed at the origin
                // with the given text style.
                attributes.Add(new AttributeDefinition(Point3d.Origin, value.Value ?? "", value.Key, value.Key, textStyle));
            }
            return attributes;
        }
    }
}
