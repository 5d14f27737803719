/*
 * Names four property value kinds: text, numeric, numeric double, dropdown.
 */
using LandaTo.Models.Enums;

namespace LandaTo.Core.Models
{
	public enum SELNOZOPropertyTypes
	{
		Text,
		Numeric,
		NumericDouble,
		Dropdown
	}
}
