namespace Xboxlive
{
    /// <summary>
    /// One Xbox LIVE achievement as read by XBLAchievements.GetAchievements. Title, Description
    /// and Image come from XboxLiveSampleData.
    /// </summary>
    public class AchievementItem : XboxLiveSampleData
    {
        // long takes the component's id whether it is signed or unsigned.
        public AchievementItem(long achievementID, string title, string imageUrl, string description, string lockedText, bool isAchLocked)
            : base(title, imageUrl, description, null)
        {
            AchievementID = achievementID;
            LockedText = lockedText;
            IsAchLocked = isAchLocked;
        }

        public long AchievementID { get; set; }
        /// <summary>
        /// "Locked!" or "Unlocked!".
        /// </summary>
        public string LockedText { get; set; }
        public bool IsAchLocked { get; set; }
    }
}
