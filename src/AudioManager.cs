using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's sound player: a Bgm value replaces the looping BGM, any other value plays once over
/// it. The clips are listed in Audio's order.
/// </summary>
public class AudioManager : MonoBehaviour
{
	[SerializeField]
	private AudioSource		audioSource;
	[SerializeField]
	private List<AudioClip>	clipList;

	private static AudioManager	instance;

	public const string BgmNumberSave = "BgmNumberSave";
	/// <summary>
	/// The player's BGM choice; a fresh install reads BgmOriginal.
	/// </summary>
	public static int BgmNumber
	{
		get { return PlayerPrefs.GetInt( BgmNumberSave ); }
		set { PlayerPrefs.SetInt( BgmNumberSave, value ); }
	}

	private void Awake ()
	{
		instance = this;
	}

	public static void Play( Audio audio )
	{
		AudioClip clip = instance.clipList[(int)audio];
		if( audio <= Audio.BgmTitle ) {
			instance.audioSource.clip = clip;
			instance.audioSource.loop = true;
			instance.audioSource.Play();
		} else {
			instance.audioSource.PlayOneShot( clip );
		}
	}
}
