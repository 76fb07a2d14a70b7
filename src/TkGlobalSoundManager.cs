/*
 * Keeps one music player alive across scenes and switches tracks while keeping the playback
 * position. Music and SFX settings from DPGameSettingsController either mute the current track or
 * set the flag read through CanPlaySFX. Initialise must run before PlayMusic: it registers the
 * singleton, initialises the player and applies the saved settings.
 */
using UnityEngine;
using DRATEREX.Base.GameSettings;
using ZenvoRix;

public class TkGlobalSoundManager : MonoBehaviour 
{
	private	static	TkGlobalSoundManager	_instance;
	public static	TkGlobalSoundManager	Instance		=> _instance;

    private	ZenvoRix.SoundPlayer musicPlayer;
	
	private	int curMusicEventID = -1;
	private bool canPlayMusic = true;
	private bool canPlaySFX = true;

	public bool CanPlaySFX => canPlaySFX;

	/// <summary>
	/// A copy that wakes after the singleton is registered destroys itself, leaving the persistent
	/// one.
	/// </summary>
	private void Awake() 
	{
		if(Instance != null)
        {
			Destroy(gameObject);
		}
	}
	
	public void Initialise()
	{
        if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);

            musicPlayer = GetComponentInChildren<ZenvoRix.SoundPlayer>();
            musicPlayer.Initialize();

			DPGameSettingsController.OnSettingsDataChangedWithType += OnSettingsDataChanged;
            ToggleMusic(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.MUSIC));
            ToggleSFX(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.SFX));
		}
	}

	private void OnSettingsDataChanged(DPGameSettingsModuleType type)
	{
		switch(type)
		{
			case DPGameSettingsModuleType.MUSIC:
				ToggleMusic(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.MUSIC));
				break;
			case DPGameSettingsModuleType.SFX:
				ToggleSFX(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.SFX));
				break;
		}
	}

	/// <summary>
	/// Asking for the track already playing does nothing. Otherwise the new track starts at the old
	/// one's normalized position, so leaving a track at 0.4 starts the next one at 40% of its
	/// length. If music is off, the new track is muted straight away.
	/// </summary>
	public void PlayMusic(string musicName)
	{
		float normalizeTime = 0;

		if(!musicPlayer.IsSoundPlaying(musicName))
		{
			normalizeTime = _instance.GetNormalizeTime(curMusicEventID);

			StopMusic();

			PlayMusicAtSpecificTime(musicName, normalizeTime);

			if(!canPlayMusic)
			{
				ToggleMuteOnCurrentMusic(true);
			}
		}
	}

	public void ToggleMusic(bool on)
	{
		canPlayMusic = on;

		ToggleMuteOnCurrentMusic(!on);
	}

	/// <summary>
	/// Only stores the flag exposed by CanPlaySFX; nothing is muted here.
	/// </summary>
	public void ToggleSFX(bool on)
	{
		canPlaySFX = on;
	}

	/// <summary>
	/// Negative results are raised to 0 so the next track never starts before its beginning.
	/// </summary>
	private	float GetNormalizeTime(int eventId)
	{
		float	time = _instance.musicPlayer.GetNormalizedTime(eventId);
	    
        time = Mathf.Max(0f,	time);
	    
        return time;
    }

	private	void PlayMusicAtSpecificTime(string musicName,float time)
	{
        curMusicEventID = musicPlayer.Play(musicName);
        musicPlayer.SetNormalizedTime(curMusicEventID, time);
	}

	/// <summary>
	/// The id is reset to -1 so later mute calls refer to no track.
	/// </summary>
	private	void StopMusic()
	{
        musicPlayer.Stop(curMusicEventID, -1);
        curMusicEventID = -1;
    }

	private	void ToggleMuteOnCurrentMusic(bool on)
	{
		if(on)
		{
			musicPlayer.Mute(curMusicEventID, -1);
		}
		else
		{
			musicPlayer.UnMute(curMusicEventID, -1);
		}
	}
}
