/*
 * Plays this object's sound when the ball hits it, unless it is already playing.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class Net : MonoBehaviour {

	private void OnCollisionEnter(Collision collision)
	{

		// Play sounds
		if (collision.collider.CompareTag("Ball"))
		{
			if (!audio.isPlaying)
				audio.Play();
		}
	}
}
