/*
 * Describes one editable property: its name, display label, input type, text value, and default,
 * minimum and maximum numbers for numeric inputs. Enabled starts as true.
 */
namespace LandaTo.Core.Models
{
    public class SELNOZOPropertyItem
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public SELNOZOPropertyTypes Type { get; set; }
        public string TextValue { get; set; }
        public bool Enabled { get; set; } = true;
        public double DefaultSize { get; set; }
        public double MinimumSize { get; set; }
        public double MaximumSize { get; set; }
    }
}
