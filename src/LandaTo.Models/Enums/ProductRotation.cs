/*
 * Rotation of a product, flat, left or right, stored as 0 to 2 with localized names.
 */
using LandaTo.Models.Properties;

namespace LandaTo.Models.Enums
{
    public enum ProductRotation
    {
        [LocalizedDescription("Flat", typeof(Resources))]
        Flat = 0,
        [LocalizedDescription("Left", typeof(Resources))]
        Left = 1,
        [LocalizedDescription("Right", typeof(Resources))]
        Right = 2
    }
}
