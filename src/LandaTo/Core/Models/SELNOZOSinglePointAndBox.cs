/*
 * Pairs one point with the orientation box that belongs to it.
 */
using Autodesk.AutoCAD.Geometry;

namespace LandaTo.Core.Models
{
    public class SELNOZOSinglePointAndBox
    {
        public Point3d Point { get; set; }
        public SELNOZOBox Box { get; set; }
    }
}
