/*
 * A string-to-string dictionary with typed getters. Each overload pair funnels into GetValue,
 * which returns the stored string when the key exists and otherwise the caller's default, or
 * throws HSException when asked to. The result then goes through System.Convert, so stored text
 * "42" becomes 42 for GetIntValue, while a default keeps its own value. The two-argument overloads
 * do not throw for a missing key, but a stored value that fails to parse still throws from
 * Convert.
 */
using System;
using System.Collections.Generic;

namespace BradeNix.Utilities {
    /// <summary>
    /// Summary description for TypedDictionary.
    /// </summary>
    public class TypedDictionary : System.Collections.Generic.Dictionary<string, string>
    {
        public string GetStringValue(string key, string defaultValue)
        {
            return GetStringValue(key, defaultValue, false);
        }

        public string GetStringValue(string key, string defaultValue, bool throwIfNotFound)
        {
            // A stored null comes back as an empty string through Convert.ToString(object).
            return Convert.ToString(
                GetValue(key, defaultValue, throwIfNotFound));
        }

        public int GetIntValue(string key, int defaultValue)
        {
            return GetIntValue(key, defaultValue, false);
        }

        public int GetIntValue(string key, int defaultValue, bool throwIfNotFound)
        {
            // A stored null converts to 0, and text such as "abc" throws a FormatException.
            return Convert.ToInt32(
                GetValue(key, defaultValue, throwIfNotFound));
        }

        public Int64 GetLongValue(string key, Int64 defaultValue)
        {
            return GetLongValue(key, defaultValue, false);
        }

        public Int64 GetLongValue(string key, Int64 defaultValue, bool throwIfNotFound)
        {
            return Convert.ToInt64(
                GetValue(key, defaultValue, throwIfNotFound));
        }

        public double GetDoubleValue(string key, double defaultValue)
        {
            return GetDoubleValue(key, defaultValue, false);
        }

        public double GetDoubleValue(string key, double defaultValue, bool throwIfNotFound)
        {
            return Convert.ToDouble(
                GetValue(key, defaultValue, throwIfNotFound));
        }

        public bool GetBoolValue(string key, bool defaultValue)
        {
            return GetBoolValue(key, defaultValue, false);
        }

        public bool GetBoolValue(string key, bool defaultValue, bool throwIfNotFound)
        {
            // Stored text must be "true" or "false" in any case, so a stored "1" throws a
            // FormatException.
            return Convert.ToBoolean(
                GetValue(key, defaultValue, throwIfNotFound));
        }


        /// <summary>
        /// The default is boxed as object so one lookup serves every type; a null key throws from
        /// ContainsKey.
        /// </summary>
        private object GetValue(string key, object defaultValue, bool throwIfNotFound)
        {
            object rVal = defaultValue;

            if (ContainsKey(key))
            {
                rVal = this[key];
            }
            else if (throwIfNotFound)
            {
                throw new HSException(string.Format("Could not find value for key [{0}].", key));
            }

            return rVal;
        }
    }
}
