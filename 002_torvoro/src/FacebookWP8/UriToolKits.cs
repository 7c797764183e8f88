/*
 * Adds a string extension that pulls name/value pairs out of a query string with a regular
 * expression.
 */
using System.Text.RegularExpressions;
using Microsoft.Phone.Tasks;
using System.Collections.Generic;
using System;

namespace FacebookWP8
{
    /// <summary>
    /// Useful extensions to the URI class
    /// </summary>
    public static class UriToolKits
    {
        public static IEnumerable<KeyValuePair<string, string>> ParseQueryString(this string uri)
        {
            // Because the method is an iterator, this check runs only when enumeration starts, not
            // when the method is called.
            if (uri == null)
            {
                throw new ArgumentException("uri");
            }

            foreach (Match match in QueryStringRegex.Matches(uri))
            {
                yield return new KeyValuePair<string, string>(match.Groups["name"].Value, match.Groups["value"].Value);
            }


        }

        /// <summary>
        /// Each pair needs '?' or '&amp;' before it and a non-empty name and value, so
        /// "?a=1&amp;b=&amp;c=3" yields only a=1 and c=3.
        /// </summary>
        private static readonly Regex QueryStringRegex = new Regex(@"[\?&](?<name>[^&=]+)=(?<value>[^&=]+)");
    }
}
