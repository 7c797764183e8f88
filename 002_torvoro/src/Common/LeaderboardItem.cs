/*
 * Holds one leaderboard row as six strings: a rank, a gamertag and four attribute columns, all
 * filled by the constructor and left writable afterwards.
 */
using System.Windows;

namespace Common
{
    /// <summary>
    /// A single row of leaderboard data.
    /// </summary>
    public class LeaderboardItem : SampleDataCommon
    {
        /// <summary>
        /// create the leaderboard item of data.
        /// </summary>
        public LeaderboardItem(string rank, string gamertag, string attrib1, string attrib2, string attrib3, string attrib4)
        {
            Rank = rank;
            Gamertag = gamertag;
            Attribute1 = attrib1;
            Attribute2 = attrib2;
            Attribute3 = attrib3;
            Attribute4 = attrib4;
        }

        /// <summary>
        /// Rank is kept as text, so it is shown exactly as passed, and any sort on it compares
        /// text, putting "10" before "9".
        /// </summary>
        public string Rank { get; set; }
        public string Gamertag { get; set; }
        public string Attribute1 { get; set; }
        public string Attribute2 { get; set; }
        public string Attribute3 { get; set; }
        public string Attribute4 { get; set; }

    }

}
