using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class GoalApproach : MonoBehaviour {
	
	public GameObject m_goalMiss = null;
	
	private void OnTriggerEnter(Collider other)
	{
		// Play sounds
		if (other.CompareTag("Ball"))
		{
			// Check that the goal keeper did NOT approach
			if (transform.parent.audio != null)
			{
				if (!(transform.parent.audio.isPlaying))
				{
					audio.Play ();
					
					if (m_goalMiss != null)
						Instantiate(m_goalMiss);
				}
			}
		}
	}
}
