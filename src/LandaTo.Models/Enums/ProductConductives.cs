/*
 * Conductor material of a product, aluminium or copper, each with its display name looked up from
 * resources.
 */
using LandaTo.Models.Properties;

namespace LandaTo.Models.Enums
{
    public enum ProductConductives
    {
        [LocalizedDescription("Aluminium", typeof(Resources))]
        Aluminic = 0,
        [LocalizedDescription("Cupper", typeof(Resources))]
        Copper = 1
    }
}
