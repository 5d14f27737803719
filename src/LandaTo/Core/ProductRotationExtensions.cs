/*
 * Gives each ProductRotation its mirror image: Left and Right swap, while Flat and any value
 * outside the named cases come back as Flat.
 */
using LandaTo.Models.Enums;

namespace LandaTo.Core
{
    public static class ProductRotationExtensions
    {
        public static ProductRotation Inverse(this ProductRotation rot)
        {
            switch (rot)
            {
                case ProductRotation.Left:
                    return ProductRotation.Right;
                case ProductRotation.Right:
                    return ProductRotation.Left;
                case ProductRotation.Flat:
                default:
                    return ProductRotation.Flat;
            }
        }
    }
}
