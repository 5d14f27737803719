/*
 * Lists the product kinds. Each member's numeric value and its display order are set separately:
 * the enum value is what Product.Type and ProjectProduct.Type hold, while the third attribute
 * argument becomes OrderNo for sorting in lists. The two sequences don't line up, so sorting by
 * value and sorting by OrderNo give different orders.
 */
using LandaTo.Models.Properties;

namespace LandaTo.Models.Enums
{
    public enum ProductTypes
    {
        /// <summary>
        /// StandardLengthBoltOn sorts first (OrderNo 1) but has value 1, while StandardLength has
        /// value 0 and sorts second; ProjectProduct.GetQuantity treats both as lengths taken from
        /// Size[0].
        /// </summary>
        [LocalizedDescription("StandardLengthBoltOn", typeof(Resources), 1)]
        StandardLengthBoltOn = 1,
        [LocalizedDescription("StandardLength", typeof(Resources), 2)]
        StandardLength = 0,
        [LocalizedDescription("NonStandardLengthBoltOn", typeof(Resources), 3)]
        NonStandardLengthBoltOn = 3,
        /// <summary>
        /// With NonStandardLengthBoltOn, this is one of the two types for which
        /// ProjectProduct.ShowSpecialPrice returns true without a catalogue lookup.
        /// </summary>
        [LocalizedDescription("NonStandardLength", typeof(Resources), 4)]
        NonStandardLength = 2,
        [LocalizedDescription("HorizontalElbow", typeof(Resources), 5)]
        HorizontalElbow = 4,
        [LocalizedDescription("VerticalElbow", typeof(Resources), 6)]
        VerticalElbow = 5,
        [LocalizedDescription("HorizontalOffset", typeof(Resources), 7)]
        HorizontalOffset = 6,
        [LocalizedDescription("VerticalOffset", typeof(Resources), 8)]
        VerticalOffset = 7,
        [LocalizedDescription("HorizontalT", typeof(Resources), 9)]
        HorizontalT = 8,
        [LocalizedDescription("VerticalT", typeof(Resources), 10)]
        VerticalT = 9,
        [LocalizedDescription("Reduction", typeof(Resources), 11)]
        Reduction = 10,
        [LocalizedDescription("FireBarrier", typeof(Resources), 12)]
        FireBarrier = 11,
        [LocalizedDescription("EndCap", typeof(Resources), 13)]
        EndCap = 12,
        /// <summary>
        /// Value 25 but OrderNo 14, so it is listed between EndCap (value 12, order 13) and
        /// HorizontalExpansion (value 13, order 15); to move it in lists, change OrderNo, not the
        /// value.
        /// </summary>
        [LocalizedDescription("MechanicalExpansion", typeof(Resources), 14)]
        MechanicalExpansion = 25,
        [LocalizedDescription("HorizontalExpansion", typeof(Resources), 15)]
        HorizontalExpansion = 13,
        [LocalizedDescription("VerticalExpansion", typeof(Resources), 16)]
        VerticalExpansion = 14,
        [LocalizedDescription("Transposition", typeof(Resources), 17)]
        Transposition = 15,
        [LocalizedDescription("CastResinTransformer", typeof(Resources), 18)]
        CastResinTransformer = 16,
        [LocalizedDescription("PanelTransformer", typeof(Resources), 19)]
        PanelTransformer = 17,
        [LocalizedDescription("HorizontalPanelTransformer", typeof(Resources), 20)]
        HorizontalPanelTransformer = 18,
        [LocalizedDescription("VerticalPanelTransformer", typeof(Resources), 21)]
        VerticalPanelTransformer = 19,
        [LocalizedDescription("FeedUnit", typeof(Resources), 22)]
        FeedUnit = 20,
        [LocalizedDescription("CenterFeedUnit", typeof(Resources), 23)]
        CenterFeedUnit = 21,
        [LocalizedDescription("FlexibleBars", typeof(Resources), 24)]
        FlexibleBars = 22,
        [LocalizedDescription("PluginTapOffBox", typeof(Resources), 25)]
        PluginTapOffBox = 23,
        [LocalizedDescription("BoltOnTapOffBox", typeof(Resources), 26)]
        BoltOnTapOffBox = 24,
        /// <summary>
        /// Highest OrderNo, 27, with value 26; the values 0 to 26 and the orders 1 to 27 are each
        /// used exactly once.
        /// </summary>
        [LocalizedDescription("JointSet", typeof(Resources), 27)]
        JointSet = 26
    }
}
