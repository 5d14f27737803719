/*
 * Holds one line segment's drawing values: length, point, axis box, rotation, direction and angle,
 * matching what GetRotation and GetMainboxByDirection produce.
 */
using Autodesk.AutoCAD.Geometry;
using LandaTo.BLL;
using LandaTo.Core.Models;
using LandaTo.Models;
using LandaTo.Models.Enums;
using Newtonsoft.Json;


namespace LandaTo.Core
{
    public class SELNOZOAutoDrawingLine
    {
        public double Length { get; set; }
        public Point3d Point { get; set; }
        public SELNOZOBox Box { get; set; }
        public ProductRotation Rotation { get; set; }
        public ProductDirection Direction { get; set; }
        public double Angle { get; set; }
    }
}
