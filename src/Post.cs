/*
 * Plays its AudioSource when the ball hits, without restarting a sound that is still playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Post : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Ball"))
        {
            if( audio.isPlaying == false )
                audio.Play();
        }
    }
}
