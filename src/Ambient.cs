/*
 * Plays a random crowd clip for the team the store currently holds, with a random pause between
 * clips. Update counts down only while the AudioSource is silent. When the countdown runs out,
 * Switch asks Store for the current team, TeamCrowd maps its id to one of the per-team clip
 * arrays, and one clip from that array is played. The countdown is then drawn again from the
 * min–max range.
 */
using UnityEngine;
using Market;

[RequireComponent(typeof(AudioSource))]
public class Ambient : MonoBehaviour {
	
	public AudioClip[] m_argentinaCrowd;
	public AudioClip[] m_brazilCrowd;
	public AudioClip[] m_chileCrowd;
	public AudioClip[] m_englandCrowd;
	public AudioClip[] m_franceCrowd;
	public AudioClip[] m_germanyCrowd;
	public AudioClip[] m_holandCrowd;
	public AudioClip[] m_italyCrowd;
	public AudioClip[] m_koreaCrowd;
	public AudioClip[] m_mexicoCrowd;
	public AudioClip[] m_russiaCrowd;
	public AudioClip[] m_spainCrowd;
	public AudioClip[] m_usaCrowd;
	
	public float m_switchMinTime;
	public float m_switchMaxTime;
	
	/// <summary>
	/// Seconds left before the next clip, drawn from m_switchMinTime to m_switchMaxTime. It does
	/// not count down while a clip is playing.
	/// </summary>
	protected float m_switchTime;
	
	// Use this for initialization
	void Start () {
		m_switchTime = Random.Range(m_switchMinTime,m_switchMaxTime);
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(audio.isPlaying == false) {
			float t = m_switchTime;
			m_switchTime -= Time.deltaTime;
			// Fires only on the frame the timer goes from above zero to zero or below. A timer
			// drawn at zero or less when counting starts does not fire.
			if(m_switchTime <= 0 && t > 0) {				
				Switch();
				m_switchTime = Random.Range(m_switchMinTime,m_switchMaxTime);
			}
		}				
	}

	protected virtual void Switch() {
		TeamTicket team = Store.GetInstance().Team;
		
		if(team != null) {
			
			AudioClip[] crowds = TeamCrowd(team.TeamId);
			
			if(crowds != null && crowds.Length > 0) {
				// The int overload of Random.Range excludes the upper bound, so for 3 clips the
				// index is 0, 1 or 2.
				int index = Random.Range(0,crowds.Length);
				audio.clip = crowds[index];
				audio.Play();			
			}
		}
	}
	
	/// <summary>
	/// Returns null for an id that has no case. Switch treats null like an empty array and plays
	/// nothing.
	/// </summary>
	protected AudioClip[] TeamCrowd(TeamIds team) {
		AudioClip[] result = null;
		switch(team) {
		case TeamIds.Argentina:
			result = m_argentinaCrowd;
			break;
		case TeamIds.Brazil:
			result = m_brazilCrowd;
			break;
		case TeamIds.Chile:
			result = m_chileCrowd;
			break;
		case TeamIds.England:
			result = m_englandCrowd;
			break;
		case TeamIds.France:
			result = m_franceCrowd;
			break;
		case TeamIds.Germany:
			result = m_germanyCrowd;
			break;
		case TeamIds.Holand:
			result = m_holandCrowd;
			break;
		case TeamIds.Italy:
			result = m_italyCrowd;
			break;
		case TeamIds.Korea:
			result = m_koreaCrowd;
			break;
		case TeamIds.Mexico:
			result = m_mexicoCrowd;
			break;
		case TeamIds.Russia:
			result = m_russiaCrowd;
			break;
		case TeamIds.Spain:
			result = m_spainCrowd;
			break;
		case TeamIds.USA:
			result = m_usaCrowd;
			break;
		}
		return result;
	}
}
