/*
 * Key and value string pair for one stored setting.
 */
namespace LandaTo.Models
{
    public class Setting
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public Setting()
        {

        }
    }
}
