/*
 * Whether a licence is limited by time or by usage count, with localized names for display.
 */
using LandaTo.Models.Properties;

namespace LandaTo.Models.Enums
{
    public enum CustomerLicenceTypes
    {
        [LocalizedDescription("TimeRestricted", typeof(Resources))]
        TimeRestricted = 0,
        [LocalizedDescription("UsageRestricted", typeof(Resources))]
        UsageRestricted = 1
    }
}
