/*
 * Orientation of a product, stored as 0 to 3: flat, horizontal, vertical or counter-clockwise,
 * each mapped to a resource key for its localized name.
 */
using LandaTo.Models.Properties;

namespace LandaTo.Models.Enums
{
    public enum ProductDirection
    {
        [LocalizedDescription("Flat", typeof(Resources))]
        Flat = 0,
        [LocalizedDescription("Horizontal", typeof(Resources))]
        Horizontal = 1,
        [LocalizedDescription("Vertical", typeof(Resources))]
        Vertical = 2,
        [LocalizedDescription("CounterClockWise", typeof(Resources))]
        CounterClockWise = 3
    }
}
