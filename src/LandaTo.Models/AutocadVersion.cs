/*
 * Plain data record describing one program version by its name, two key strings and whether it is
 * installed.
 */
namespace LandaTo.Models
{
    public class AutocadVersion
    {
        public string Name { get; set; }
        public string VersionKey { get; set; }
        public string BuildKey { get; set; }
        public bool IsInstalled { get; set; }

        public AutocadVersion()
        {
        }
    }
}
