using UnityEngine;

[RequireComponent (typeof (Collider))]
[RequireComponent (typeof (AudioSource))]
public class Goal : MonoBehaviour {

	/// <summary>
	/// Called with the goal object and whatever collider entered its trigger, ball or not.
	/// </summary>
	public delegate void CollisionHandler(GameObject o, Collider other);
	public event CollisionHandler GoalAreaEnter;

	// Use this for initialization
	private void Start () 
	{

	}
	
	// Update is called once per frame
	private void Update () 
	{
	
	}

	private void OnTriggerEnter(Collider other)
	{
		// Notify other
		if (GoalAreaEnter != null)
		{
			// Every trigger entry is passed on; listeners must filter for the ball themselves.
			GoalAreaEnter(gameObject, other);
		}

		// Play sounds
		if (other.CompareTag("Ball"))
		{
			// The sound is not restarted while already playing.
			if (!audio.isPlaying)
				audio.Play ();
		}
	}
}
