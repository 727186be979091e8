using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Plays the music of the selected MusicItem and the sound effects asked for by name. The music and
/// effects states live in the prefs (1 on, 0 off; both on by default) and what is off stays muted.
/// </summary>
public class SoundManager : PersistentManager<SoundManager> {

	[Header("Zrodla")]
	public AudioSource musicSource;
	public AudioSource sfxSource;

	/// <summary>
	/// Effects by clip name; a variation is the name with "_" and its number, e.g. "06_well_done_2".
	/// </summary>
	[Header("Efekty")]
	public List<AudioClip> sfxClips = new List<AudioClip>();

	public float minRandomPitch = 0.9f;
	public float maxRandomPitch = 1.1f;

	private Dictionary<string, AudioClip> sfxDict = new Dictionary<string, AudioClip>();

	protected override void Awake(){
		// Built here, not in Initialize, because windows may ask for effects while the scene is
		// still being enabled.
		sfxDict.Clear ();
		foreach (AudioClip clip in sfxClips) {
			sfxDict [clip.name] = clip;
		}
		base.Awake ();
	}

	public override void Initialize ()
	{
		base.Initialize ();
		ApplyStates ();
		PlayMusic (PersistentManager<GameManager>.findSelf.GetRandomSelectedMusicItem ());
	}

	void ApplyStates(){
		musicSource.mute = GetMusicState () == 0;
		sfxSource.mute = GetSFXState () == 0;
	}

	/// <summary>
	/// Keeps the current track playing across scene loads when the same item is still selected.
	/// </summary>
	void PlayMusic(MusicItem item){
		AudioClip clip = item.musicClip;
		if (musicSource.clip == clip && musicSource.isPlaying)
			return;
		musicSource.clip = clip;
		musicSource.loop = true;
		musicSource.Play ();
	}

	/// <summary>
	/// Picks a number from first to last, both included: ("10_damage_blocks", 1, 3) plays
	/// "10_damage_blocks_1", "_2" or "_3".
	/// </summary>
	public static void PlayRandomSoundVariation(string soundName, int first, int last, bool randomPitch = true, float volume = 0.5f){
		int variation = UnityEngine.Random.Range (first, last + 1);
		Play (soundName + "_" + variation, volume, randomPitch);
	}

	public static void Play(string soundName, float volume, bool randomPitch){
		if (GetSFXState () == 0)
			return;
		SoundManager manager = findSelf;
		AudioClip clip;
		manager.sfxDict.TryGetValue (soundName, out clip);
		manager.sfxSource.pitch = randomPitch ? UnityEngine.Random.Range (manager.minRandomPitch, manager.maxRandomPitch) : 1f;
		manager.sfxSource.PlayOneShot (clip, volume);
	}

	public static int GetMusicState(){
		return ObscuredPrefs.GetInt (PrefsPath.musicEnabled, 1);
	}

	public static int GetSFXState(){
		return ObscuredPrefs.GetInt (PrefsPath.sfxEnabled, 1);
	}

	/// <summary>
	/// Returns the new state, 0 when the music has just been turned off.
	/// </summary>
	public static int ToggleMusic(){
		int state = 1 - GetMusicState ();
		ObscuredPrefs.SetInt (PrefsPath.musicEnabled, state);
		ObscuredPrefs.Save ();
		findSelf.ApplyStates ();
		return state;
	}

	public static int ToggleSFX(){
		int state = 1 - GetSFXState ();
		ObscuredPrefs.SetInt (PrefsPath.sfxEnabled, state);
		ObscuredPrefs.Save ();
		findSelf.ApplyStates ();
		return state;
	}
}
