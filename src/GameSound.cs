/*
 * Loads one Unity AudioSource per entry of Torlero.Game.Sound.buffVector into audioSources, then
 * starts, stops or re-levels them by the index Sound.GetSoundID returns for a file name. InitSound
 * has to run, with GameMain.instance set, before any other call, since the other methods index
 * audioSources directly.
 */
using UnityEngine;

public class GameSound
{
	public static string musicPath = "music";

	public static AudioSource[] audioSources;

	public static void InitSound()
	{
		if (GameMain.instance == null)
		{
			return;
		}
		int count = Torlero.Game.Sound.buffVector.Count;
		audioSources = new AudioSource[count];
		for (int i = 0; i < count; i++)
		{
			Torlero.Game.Sound sound = (Torlero.Game.Sound)Torlero.Game.Sound.buffVector[i];
			audioSources[i] = GameMain.instance.loadAudio(musicPath + sound.fileName);
			// Stored volumes are 0-100, so 50 becomes 0.5 for Unity.
			float volume = (float)sound.volume / 100f;
			audioSources[i].volume = volume;
			// A type of -1 marks a sound that loops until stopped.
			if (sound.type == -1)
			{
				audioSources[i].loop = true;
			}
		}
	}

	public static void SetSound(string name, float volume)
	{
		int soundID = Torlero.Game.Sound.GetSoundID(name);
		// A volume of 0 or less, or over 100, falls back to full volume rather than muting.
		if (volume <= 0f || volume > 100f)
		{
			volume = 100f;
		}
		audioSources[soundID].volume = volume / 100f;
	}

	public static void SetSound(Torlero.Game.Sound sound, float volume)
	{
		SetSound(sound.fileName, volume);
	}

	public static void PlaySound(string name, int loopTime)
	{
		int soundID = Torlero.Game.Sound.GetSoundID(name);
		// A loopTime of 0 always restarts the clip; any other value starts it only when idle, so
		// repeat calls leave a playing sound alone.
		if (loopTime == 0)
		{
			audioSources[soundID].Play();
		}
		else if (!audioSources[soundID].isPlaying)
		{
			audioSources[soundID].Play();
		}
	}

	public static void PlaySound(Torlero.Game.Sound sound, int loopTime)
	{
		PlaySound(sound.fileName, loopTime);
	}

	public static void StopSound(Torlero.Game.Sound sound)
	{
		int soundID = Torlero.Game.Sound.GetSoundID(sound.fileName);
		audioSources[soundID].Stop();
	}
}
