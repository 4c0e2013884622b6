using UnityEngine;

namespace EldaTor
{
/// <summary>
/// Sound effects and background music with their on/off switches and volumes, played through an
/// AudioSource each; a switch turned off silences its source.
/// </summary>
public class AudioMgr
{
	public enum eMusic
	{
		music,
	}

	private static AudioMgr _instance = null;
	public static AudioMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AudioMgr();
			}
			return _instance;
		}
	}

	private bool _soundEnable = true;
	private bool _musicEnable = true;
	private float _soundVolume = 1f;
	private float _musicVolume = 1f;
	private string _musicName = string.Empty;
	private AudioSource _soundSource;
	private AudioSource _musicSource;

	private AudioSource soundSource
	{
		get { return _soundSource != null ? _soundSource : (_soundSource = new GameObject("Sound").AddComponent<AudioSource>()); }
	}

	private AudioSource musicSource
	{
		get { return _musicSource != null ? _musicSource : (_musicSource = new GameObject("Music").AddComponent<AudioSource>()); }
	}

	/// <summary>
	/// 0 while sound is switched off; switching it on again gives back the volume set before.
	/// </summary>
	public float soundVolume
	{
		get
		{
			return _soundEnable ? _soundVolume : 0f;
		}
		set
		{
			_soundVolume = value;
			soundSource.volume = soundVolume;
		}
	}

	public float musicVolume
	{
		get
		{
			return _musicEnable ? _musicVolume : 0f;
		}
		set
		{
			_musicVolume = value;
			musicSource.volume = musicVolume;
		}
	}

	public void SoundEnable(bool bEnable)
	{
		_soundEnable = bEnable;
		soundSource.volume = soundVolume;
	}

	public void MusicEnable(bool bEnable)
	{
		_musicEnable = bEnable;
		musicSource.volume = musicVolume;
	}

	public void Play2DSound(string soundName)
	{
		Play(soundSource, soundName, soundVolume, false);
	}

	/// <summary>
	/// The track becomes the one playing, whether or not music is switched on.
	/// </summary>
	public void PlayMusic(string musicName, bool bLoop)
	{
		_musicName = musicName;
		Play(musicSource, musicName, musicVolume, bLoop);
	}

	public void StopMusic()
	{
		_musicName = string.Empty;
		musicSource.Stop();
	}

	private static void Play(AudioSource source, string clipName, float volume, bool bLoop)
	{
		source.clip = Resources.Load(clipName, typeof(AudioClip)) as AudioClip;
		source.volume = volume;
		source.loop = bLoop;
		source.Play();
	}

	/// <summary>
	/// Name of the track playing on the channel; empty when none.
	/// </summary>
	public string GetMusicName(eMusic channel)
	{
		return _musicName;
	}
}
}
