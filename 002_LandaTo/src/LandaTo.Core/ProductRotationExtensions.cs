using LandaTo.Models.Enums;

namespace LandaTo.Core
{
    public static class ProductRotationExtensions
    {
        public static ProductRotation Inverse(this ProductRotation rot)
        {
            switch (rot)
            {
                case ProductRotation.n:
                    return ProductRotation.p;
                case ProductRotation.p:
                    return ProductRotation.n;
                case ProductRotation.busbar:
                default:
                    return ProductRotation.busbar;
            }
        }
    }
}
