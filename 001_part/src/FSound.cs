using UnityEngine;

/// <summary>
/// One slot of the sound engine's pool: the clip it plays, how loud, whether it loops, its tag and
/// when it started. A slot that is not alive is free.
/// </summary>
public class FSound
{
	public bool alive;
	public AudioClip clip;
	public float volume;
	/// <summary>The volume it was started with, which a pause that muted it gives back.</summary>
	public float startVolume;
	public bool loop;
	public string tag;
	public float startTime;
}
