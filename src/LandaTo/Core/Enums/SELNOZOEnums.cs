/*
 * Lists selection scopes: a single item, items by type, all items.
 */
namespace LandaTo.Core.Enums
{
    public enum SELNOZOSelectionSets
    {
        SingleItem,
        MultipleItemByType,
        AllItems
    }
}
