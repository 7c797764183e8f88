/*
 * Plain value type pairing an achievement's title and description with the sprite frames for its
 * locked and regular icons.
 */
using UnityEngine;

public struct AchievementsItem
{
	public string title;

	public string description;

	public SpriteFrame lockedIcon;

	public SpriteFrame icon;

	public AchievementsItem(string title, string description, SpriteFrame lockedIcon, SpriteFrame icon)
	{
		this.title = title;
		this.description = description;
		this.icon = icon;
		this.lockedIcon = lockedIcon;
	}
}
