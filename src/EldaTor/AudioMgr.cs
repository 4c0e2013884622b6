namespace EldaTor
{
/// <summary>
/// Sound effects and background music with their on/off switches and volumes. No audio is played:
/// only the state (switches, volumes, the track that would be playing) is kept.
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
		}
	}

	public void SoundEnable(bool bEnable)
	{
		_soundEnable = bEnable;
	}

	public void MusicEnable(bool bEnable)
	{
		_musicEnable = bEnable;
	}

	public void Play2DSound(string soundName)
	{
	}

	/// <summary>
	/// The track becomes the one playing, whether or not music is switched on.
	/// </summary>
	public void PlayMusic(string musicName, bool bLoop)
	{
		_musicName = musicName;
	}

	public void StopMusic()
	{
		_musicName = string.Empty;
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
