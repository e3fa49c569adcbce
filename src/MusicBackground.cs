/*
 * Keeps one background music player across scenes. A new one replaces the current instance unless
 * that instance is playing or audio is paused.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class MusicBackground : MonoBehaviour {

	private static MusicBackground s_instance = null;

	public MusicBackground()
	{}

	public static MusicBackground GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		if(s_instance != null)
		{
			if(s_instance.audio.isPlaying || AudioListener.pause)
			{
				Destroy(this);
				return ;
			}
		}

		s_instance = this;
		this.audio.Play();
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if(this == s_instance)
		{
			s_instance = null;
		}
	}
}
