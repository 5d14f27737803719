/*
 * Product series codes GS and GGD, whose display text also comes from resources.
 */
using LandaTo.Models.Properties;

namespace LandaTo.Models.Enums
{
    public enum ProductSeries
    {
        [LocalizedDescription("GS", typeof(Resources))]
        GS = 0,
        [LocalizedDescription("GGD", typeof(Resources))]
        GGD = 1
    }
}
