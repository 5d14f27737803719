/*
 * Parses text into an enum value and falls back to the default when parsing fails or the parsed
 * number is not a defined member of the enum.
 */
using System;

namespace LandaTo.Core.Helpers
{
    public static class EnumHelper
    {
        public static T Parse<T>(string value, bool ignoreCase, T defaultValue) where T : struct
        {
            // Enum.TryParse accepts numeric text, so "99" parses even when no member has that
            // value; the IsDefined check sends that case to defaultValue as well.
            return Enum.TryParse(value, ignoreCase, out T result) && Enum.IsDefined(typeof(T), result) ? result : defaultValue;
        }
    }
}
