/*
 * Looks up a value by key in a list of string/object pairs, matching keys case-insensitively, and
 * returns it as int, double, string or raw object. A missing key or any exception, including a
 * failed conversion, yields the caller's default.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LandaTo.Core.Extensions
{
    public static class KeyValuePairExtension
    {
        public static int GetValue(this List<KeyValuePair<string, object>> list, string key, int defaultValue = 0)
        {
            try
            {
                // On no match, FirstOrDefault gives a default pair whose Key is null, which the
                // next line reads as missing. Among keys that differ only in case, the first in
                // list order wins.
                var f = list.FirstOrDefault(c => c.Key.ToLower() == key.ToLower());
                return f.Key == null ? defaultValue : Convert.ToInt32(f.Value);
            }
            catch
            {

            }
            return defaultValue;
        }

        public static double GetValue(this List<KeyValuePair<string,object>> list, string key, double defaultValue = 0)
        {
            try
            {
                var f = list.FirstOrDefault(c => c.Key.ToLower() == key.ToLower());
                // Non-numeric text or a value outside double range makes Convert throw, and the
                // catch returns defaultValue.
                return f.Key == null ? defaultValue : Convert.ToDouble(f.Value);
            }
            catch
            {

            }
            return defaultValue;
        }

        public static string GetValue(this List<KeyValuePair<string, object>> list, string key, string defaultValue = "")
        {
            try
            {
                var f = list.FirstOrDefault(c => c.Key.ToLower() == key.ToLower());
                // There is no Key check here: a missing key or a null value makes ToString throw,
                // and the catch returns defaultValue.
                return f.Value.ToString();
            }
            catch
            {

            }
            return defaultValue;
        }

        public static object GetObject(this List<KeyValuePair<string, object>> list, string key, object defaultValue = null)
        {
            try
            {
                var f = list.FirstOrDefault(c => c.Key.ToLower() == key.ToLower());
                return f.Key == null ? defaultValue : f.Value;
            }
            catch
            {

            }
            return defaultValue;
        }
    }
}
