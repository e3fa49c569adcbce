/*
 * Finished hides this object first and then raises IntroFinished. IsPlaying reports the required
 * Animation's state, and PlaySound plays the required AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(AudioSource))]
public class GameIntro : MonoBehaviour {

    public delegate void IntroFinishedHandler();
    public event IntroFinishedHandler IntroFinished;

	public void Finished()
	{
		gameObject.SetActive(false);
        if (IntroFinished != null)
        {
            IntroFinished();
        }
	}

	public bool IsPlaying()
	{
		return animation.isPlaying;
	}

	public void PlaySound()
	{
		audio.Play();
	}
}
