/*
 * Plays indexed sound effects and music through one AudioSource per clip; all the sources are
 * added to this GameObject in Awake. The first instance is exposed through main and getSingleton.
 * The volume and mute properties store their value and apply it at once: the SFX and music volumes
 * go to every source in their group, while master volume and mute both drive AudioListener.volume.
 * Awake reloads the four settings from PlayerPrefs, and SaveSoundSettings writes them back under
 * the same keys.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	  public AudioClip[] SFXSounds;
	  public AudioClip[] MusicSounds;

	  AudioSource[] sfxsource;
	  AudioSource[] musics;

	  float _sfx = 1f;
	  float _music = 1f;

	  float _master = 1f;
	  bool _mute;
  
	  static SoundManager _refrence = null;
  
	  public static SoundManager main {
		    get {
				    return _refrence;
		    }
	  }
  
	  public static SoundManager getSingleton ()
	  {
    
		    return _refrence;
	  }
  
	  public float MasterVolume {
		    get {
				    return _master;	
		    }
    
		    set {
				    _master = value;
				    _updateMasterVolume ();
		    }
	  }
  
	  public float SFXVolume {
		    get {
				    return _sfx;	
		    }
    
		    set {
				    _sfx = value;
				    _updateSFXVolume ();
		    }
	  }
  
	  public float MusicVolume {
		    get {
				    return _music;
		    }
    
		    set {
				    _music = value;
				    _updateMusicVolume ();
		    }
	  }
  
	  public bool Mute {
		    get {
				    return _mute;		
		    }
    
		    set {
				    _mute = value;
				    _updateMute ();	        
		    }
	  }
  
	  public void PlaySFXSound (int index)
	  {
        
		    PlaySFXSound (index, false);
	  }
  
	  /// <summary>
	  /// Index i addresses the source built for SFXSounds[i]. Play restarts that one source,
	  /// whereas PlaySFXOneShot layers another copy of the clip on it.
	  /// </summary>
	  public void PlaySFXSound (int index, bool loop)
	  {
		    sfxsource [index].loop = loop;
		    sfxsource [index].Play ();
	  }
  
	  public void PlaySFXOneShot (int index)
	  {
		    sfxsource [index].PlayOneShot (SFXSounds [index]);
	  }
  
	  public void StopSFXSound (int index)
	  {
		    sfxsource [index].Stop ();
	  }
  
	  public void StopSFXSounds ()
	  {
        
		    for (int i=0; i<sfxsource.Length; i++)
				    sfxsource [i].Stop ();
	  }
  
	  /// <summary>
	  /// Stops only effect sources whose loop flag was set by PlaySFXSound; music sources are in
	  /// their own array and keep playing.
	  /// </summary>
	  public void StopLoopSounds ()
	  {
        
		    for (int i=0; i<sfxsource.Length; i++)
				    if (sfxsource [i].loop)
						    sfxsource [i].Stop ();
	  }
  
	  public void PlayMusic (int index, float sec)
	  {
		    if (musics [index].isPlaying == false)
				    musics [index].Play ();
	  }
  
	  public void PauseMusic (int index)
	  {
    
		    musics [index].Pause ();
	  }
  
	  public void PlayMusic (int index)
	  {
		    if (musics [index].isPlaying == false)
				    musics [index].Play ();
	  }
  
	  public void StopMusic (int index)
	  {
		    musics [index].Stop ();
	  }
  
	  public bool isPlayingMusic (int index)
	  {
		    return musics [index].isPlaying;
	  }
  
	  public bool isPlayingSFX (int index)
	  {
		    return sfxsource [index].isPlaying;
	  }
 
	  public void SetPitchSFX (int index, float value)
	  {
		    sfxsource [index].pitch = value;
	  }

	  public void SetPitchMusic (int index, float val)
	  {
		    musics [index].pitch = val;
	  }
  
	  public void SaveSoundSettings ()
	  {
		    PlayerPrefs.SetFloat ("MasterVolume" , _master);
		    PlayerPrefs.SetFloat ("SFXVolume", _sfx);
		    PlayerPrefs.SetFloat ("MusicVolume", _music);
		    PlayerPrefs.SetInt ("Mute", _mute ? 1 : 0);
	  }

	  void Awake ()
	  {
		    // Only the first instance becomes the static reference and survives scene loads.
		    if (_refrence == null) {
				    DontDestroyOnLoad (this);
				    _refrence = this;
		    } else
            Debug.LogError("Multiply refrences for singleton class SoundManager not allowed!");
		
		    sfxsource = new AudioSource[SFXSounds.Length];
		
		    for (int i=0; i<sfxsource.Length; i++) {
				    sfxsource [i] = gameObject.AddComponent (typeof(AudioSource)) as AudioSource;
				    sfxsource [i].playOnAwake = false;
				    sfxsource [i].clip = SFXSounds [i];
		    }
		
		    musics = new AudioSource[MusicSounds.Length];
		
		    for (int i=0; i<musics.Length; i++) {
				    musics [i] = gameObject.AddComponent (typeof(AudioSource)) as AudioSource;
				    musics [i].playOnAwake = false;
				    musics [i].clip = MusicSounds [i];
				    // Music sources loop from the start, so PlayMusic only needs to start them
				    // once; it does nothing while one is already playing.
				    musics [i].loop = true;
		    }
		
		    // Each setter applies its value at once; the stored values default to full volume and
		    // unmuted when no key exists.
		    MasterVolume = PlayerPrefs.GetFloat ("MasterVolume", 1f);
		    SFXVolume = PlayerPrefs.GetFloat ("SFXVolume", 1f);
		    MusicVolume = PlayerPrefs.GetFloat ("MusicVolume", 1f);

		    // Mute is loaded last, so a muted setting overrides the master volume that the
		    // MasterVolume setter applied just before.
		    Mute = (PlayerPrefs.GetInt ("Mute", 0) == 1);
		
		
	  }
	
	  void _updateMute ()
	  {
		
		    if (_mute)
				    AudioListener.volume = 0;
		    else
				    AudioListener.volume = _master;
	  }

	  void _updateMusicVolume ()
	  {
		
		    for (int i=0; i<musics.Length; i++)
				    musics [i].volume = _music;
	  }

	  void _updateSFXVolume ()
	  {
		
		    for (int i=0; i<sfxsource.Length; i++)
				    sfxsource [i].volume = _sfx;
	  }

	  /// <summary>
	  /// Muting must win here too; otherwise changing the master volume while muted would make the
	  /// listener audible again.
	  /// </summary>
	  void _updateMasterVolume ()
	  {
		    AudioListener.volume = _mute ? 0 : _master;
	  }
}
