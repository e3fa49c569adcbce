/*
 * Instantiates the flag prefab for the team held by the Store singleton, at this object's position
 * and rotation, and gives the flag's Animator a random playback speed. Spawn reads the team id and
 * maps it to one of the inspector-assigned prefabs through the overridable Team lookup. It returns
 * the new instance, or null when no prefab matches.
 */
using UnityEngine;

using Market;

public class FlagSpawner : MonoBehaviour
{
    [Range(0.25f, 1f)]public float m_animationMinSpeed;
    [Range(0.5f, 1f)]public float m_animationMaxSpeed;
    public GameObject m_argentina;
    public GameObject m_brazil;
    public GameObject m_chile;
    public GameObject m_england;
    public GameObject m_france;
    public GameObject m_germany;
    public GameObject m_holand;
    public GameObject m_italy;
    public GameObject m_korea;
    public GameObject m_mexico;
    public GameObject m_russia;
    public GameObject m_spain;
    public GameObject m_usa;

	/// <summary>
	/// Returns null and instantiates nothing when Team yields no prefab. A flag without an Animator
	/// keeps its prefab speed.
	/// </summary>
	public GameObject Spawn()
    {
        TeamTicket team = Store.GetInstance().Team;
        
        GameObject flag = Team(team.TeamId);
        if (flag != null)
        {
            flag = Instantiate(flag, transform.position, transform.rotation) as GameObject;
            Animator animator = flag.GetComponent<Animator>();
            if (animator != null)
            {
                animator.speed = Random.Range(m_animationMinSpeed, m_animationMaxSpeed);
            }
        }

        return flag;
	}

    /// <summary>
    /// Any id without a case here, or a case whose field is unassigned, yields null.
    /// </summary>
    protected virtual GameObject Team(TeamIds team)
    {
		GameObject prefab = null;

		switch(team)
		{
			case TeamIds.Argentina: 	prefab = m_argentina; 	break;
			case TeamIds.Brazil: 		prefab = m_brazil; 		break;
			case TeamIds.Chile:			prefab = m_chile; 		break;
			case TeamIds.England:		prefab = m_england;		break;
			case TeamIds.France:		prefab = m_france;		break;
			case TeamIds.Germany:		prefab = m_germany;		break;
			case TeamIds.Holand:		prefab = m_holand;		break;
			case TeamIds.Italy:			prefab = m_italy;		break;
			case TeamIds.Korea:			prefab = m_korea;		break;
			case TeamIds.Mexico:		prefab = m_mexico;		break;
			case TeamIds.Russia:		prefab = m_russia;		break;
			case TeamIds.Spain:			prefab = m_spain;		break;
			case TeamIds.USA:			prefab = m_usa;			break;
		}

		return prefab;
    }
}
