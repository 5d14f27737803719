/*
 * Outcomes of a licence check, invalid, valid or expired, each with a resource key so
 * GetDescription yields localized text.
 */
using LandaTo.Models.Properties;

namespace LandaTo.Models.Enums
{
    public enum CustomerLicenceResultTypes
    {
        [LocalizedDescription("Invalid", typeof(Resources))]
        Invalid = 0,
        [LocalizedDescription("Valid", typeof(Resources))]
        Valid = 1,
        [LocalizedDescription("Expired", typeof(Resources))]
        Expired = 2
    }
}
