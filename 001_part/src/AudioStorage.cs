using UnityEngine;

/// <summary>
/// The game's sounds by HSound, loaded from Resources/Audio, and the music: one looping or
/// one-shot sound in the sound engine, with at most one more music waiting to follow it. Music
/// plays silently while Options.pref_musicOn is off, so switching it on makes it heard.
/// </summary>
public static class AudioStorage
{
	/// <summary>The sound engine slot of the music, or -1.</summary>
	public static int playingMusicId = -1;

	private static FSound s_music;
	private static float s_musicVolume;
	// The scale last given to setMusicVolume, kept for the music started next.
	private static float s_volumeScale = 1f;

	private static bool s_hasNextMusic;
	private static HSound s_nextMusic;
	private static float s_nextVolume;
	private static string s_nextTag;
	private static bool s_nextLoop;

	public static AudioClip get(HSound sound)
	{
		return Resources.Load("Audio/" + sound.ToString()) as AudioClip;
	}

	/// <summary>Replaces the music playing; a music waiting in the queue still follows it.</summary>
	public static void playMusic(HSound music, float volume, string tag, bool loop)
	{
		removeMusic();
		s_musicVolume = volume;
		playingMusicId = Main.m_soundEngine.startSound(get(music), Options.pref_musicOn ? volume * s_volumeScale : 0f, loop, tag);
		s_music = playingMusicId >= 0 ? Main.m_soundEngine.m_sounds[playingMusicId] : null;
	}

	/// <summary>The music to start when the one playing comes to its end.</summary>
	public static void enqueueMusic(HSound music, float volume, string tag, bool loop)
	{
		s_hasNextMusic = true;
		s_nextMusic = music;
		s_nextVolume = volume;
		s_nextTag = tag;
		s_nextLoop = loop;
	}

	/// <summary>Plays the first music once, then loops the next one.</summary>
	public static void playFirstMusic(HSound first, HSound next, float volume, string tag)
	{
		playMusic(first, volume, tag, false);
		enqueueMusic(next, volume, tag, true);
	}

	public static void stopMusic()
	{
		s_hasNextMusic = false;
		removeMusic();
	}

	/// <summary>Scales the music's own volume (0 silences it), and the next music's; kept silent while the music option is off.</summary>
	public static void setMusicVolume(float volume)
	{
		s_volumeScale = volume;
		if (s_music != null && s_music.alive)
		{
			s_music.volume = Options.pref_musicOn ? s_musicVolume * volume : 0f;
		}
	}

	/// <summary>Called by the sound engine each frame: starts the waiting music once the music has played to its end.</summary>
	public static void update()
	{
		if (s_music == null || s_music.alive)
		{
			return;
		}
		bool ended = !s_music.loop && Time.time - s_music.startTime >= s_music.clip.length;
		s_music = null;
		playingMusicId = -1;
		if (ended && s_hasNextMusic)
		{
			s_hasNextMusic = false;
			playMusic(s_nextMusic, s_nextVolume, s_nextTag, s_nextLoop);
		}
	}

	private static void removeMusic()
	{
		if (s_music != null && s_music.alive)
		{
			s_music.alive = false;
		}
		s_music = null;
		playingMusicId = -1;
	}
}
