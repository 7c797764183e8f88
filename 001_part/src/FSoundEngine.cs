using UnityEngine;

/// <summary>
/// A fixed pool of playing sounds. Sound effects are refused while Options.pref_soundsOn is off;
/// music comes through AudioStorage, which follows Options.pref_musicOn instead.
/// </summary>
public class FSoundEngine
{
	public int m_maxTotalSounds;
	public FSound[] m_sounds;

	public FSoundEngine(int maxTotalSounds)
	{
		m_maxTotalSounds = maxTotalSounds;
		m_sounds = new FSound[maxTotalSounds];
		for (int i = 0; i < maxTotalSounds; i++)
		{
			m_sounds[i] = new FSound();
		}
	}

	/// <summary>Returns the slot id, or -1 when sound effects are off or every slot is taken.</summary>
	public int playSound(AudioClip clip, float volume, bool loop = false, string tag = null)
	{
		if (!Options.pref_soundsOn)
		{
			return -1;
		}
		return startSound(clip, volume, loop, tag);
	}

	/// <summary>The priority and the last flag were for the device mixer; here a sound gets a slot while one is free.</summary>
	public int playSound(AudioClip clip, float volume, bool loop, int priority, string tag, bool flag)
	{
		return playSound(clip, volume, loop, tag);
	}

	/// <summary>Plays whatever the effects switch says; AudioStorage starts the music through it.</summary>
	public int startSound(AudioClip clip, float volume, bool loop, string tag)
	{
		for (int i = 0; i < m_maxTotalSounds; i++)
		{
			if (!m_sounds[i].alive)
			{
				// A fresh slot object, so whoever kept the old one sees it is no longer alive.
				FSound sound = new FSound();
				sound.alive = true;
				sound.clip = clip;
				sound.volume = volume;
				sound.startVolume = volume;
				sound.loop = loop;
				sound.tag = tag;
				sound.startTime = Time.time;
				m_sounds[i] = sound;
				return i;
			}
		}
		return -1;
	}

	public void removeSound(int soundId)
	{
		if (soundId >= 0 && soundId < m_maxTotalSounds)
		{
			m_sounds[soundId].alive = false;
		}
	}

	public void removeAllSounds()
	{
		for (int i = 0; i < m_maxTotalSounds; i++)
		{
			m_sounds[i].alive = false;
		}
	}

	public void removeAllSoundsWithTag(string tag)
	{
		for (int i = 0; i < m_maxTotalSounds; i++)
		{
			if (m_sounds[i].tag == tag)
			{
				m_sounds[i].alive = false;
			}
		}
	}

	public bool isSoundPlayingWithTag(string tag)
	{
		for (int i = 0; i < m_maxTotalSounds; i++)
		{
			if (m_sounds[i].alive && m_sounds[i].tag == tag)
			{
				return true;
			}
		}
		return false;
	}

	public void setSoundVolume(int soundId, float volume)
	{
		if (soundId >= 0 && soundId < m_maxTotalSounds && m_sounds[soundId].alive)
		{
			m_sounds[soundId].volume = volume;
		}
	}

	/// <summary>Once a frame: frees the non-looping sounds that have played their clip, then lets the music queue move on.</summary>
	public void update()
	{
		for (int i = 0; i < m_maxTotalSounds; i++)
		{
			FSound sound = m_sounds[i];
			if (sound.alive && !sound.loop && Time.time - sound.startTime >= sound.clip.length)
			{
				sound.alive = false;
			}
		}
		AudioStorage.update();
	}
}
