/*
 * Groups an angle with a direction and a rotation choice, the same three values SELNOZOItem
 * carries.
 */
using LandaTo.Models.Enums;

namespace LandaTo.Core.Models
{
    public class SELNOZOLineRotation
    {
        public double Angle { get; set; }
        public ProductDirection Direction { get; set; }
        public ProductRotation Rotation { get; set; }
    }
}
