/*
 * Project states stored as 0 to 5: not synchronized, synchronized, incorrect, approved, contacted
 * and ordered, each with a resource key that supplies its localized display name.
 */
using LandaTo.Models.Properties;

namespace LandaTo.Models.Enums
{
    public enum ProjectStatuses
    {
        [LocalizedDescription("NotSnycronized", typeof(Resources))]
        NotSnycronized = 0,
        [LocalizedDescription("Syncronized", typeof(Resources))]
        Syncronized = 1,
        [LocalizedDescription("IncorrectProject", typeof(Resources))]
        IncorrectProject = 2,
        [LocalizedDescription("Approved", typeof(Resources))]
        Approved = 3,
        [LocalizedDescription("Contacted", typeof(Resources))]
        Contacted = 4,
        [LocalizedDescription("Ordered", typeof(Resources))]
        Ordered = 5
    }
}
