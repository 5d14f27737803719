/*
 * Product availability; having no description attributes, GetDescription returns the member names,
 * such as "NA".
 */
namespace LandaTo.Models.Enums
{
    public enum ProductStatuses
    {
        NA = 0,
        Available = 1
    }
}
