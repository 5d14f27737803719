/*
 * Gives an enum value's display text from its description attribute.
 */
using System;
using System.ComponentModel;

namespace LandaTo.Models
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum enumValue)
        {
            // A value that matches no named member makes GetField return null, so this throws; a
            // member without the attribute falls back to its own name.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes != null && attributes.Length > 0 ? attributes[0].Description : enumValue.ToString();
        }
    }
}
