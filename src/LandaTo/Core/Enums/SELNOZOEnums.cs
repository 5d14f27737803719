namespace LandaTo.Core.Enums
{
    public enum SELNOZOSectionSets
    {
        SingleItem,
        MultipleItemByType,
        AllItems
    }
}
