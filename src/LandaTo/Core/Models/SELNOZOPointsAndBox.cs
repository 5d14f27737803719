/*
 * Pairs a collection of points with the orientation box that goes with them.
 */
using Autodesk.AutoCAD.Geometry;

namespace LandaTo.Core.Models
{
    public class SELNOZOPointsAndBox
    {
        public SELNOZOBox Box { get; set; }
        public Point3dCollection Collection { get; set; }
    }
}
