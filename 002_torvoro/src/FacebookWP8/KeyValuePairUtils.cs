using System;
using System.Collections.Generic;

namespace FacebookWP8
{
    public static class KeyValuePairUtils
    {
        /// <summary>
        /// Value of the first pair named key, or null when there is none.
        /// </summary>
        public static string GetValue(IEnumerable<KeyValuePair<string, string>> pairs, string key)
        {
            foreach (KeyValuePair<string, string> pair in pairs)
            {
                if (pair.Key == key)
                {
                    return pair.Value;
                }
            }
            return null;
        }
    }
}
