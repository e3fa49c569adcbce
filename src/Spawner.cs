/*
 * Populates a scene from child markers chosen by name. Each child named Player or Goal Keeper gets
 * an opponent costume prefab turned to face the other way. Each child named Ball gets a ball
 * prefab from the player's own team costume. Spawn collects the transforms, SpawnChildren fills
 * the result in child order, and Costume maps a Store team id to its inspector-assigned costume
 * set.
 */
using UnityEngine;

using Market;

/// <summary>
/// Holds the prefab variants for one team; one entry from the matching array is picked at random
/// for each spawn.
/// </summary>
[System.Serializable]
public class TeamCostume
{
    public GameObject[] player;
    public GameObject[] ball;
    public GameObject[] keeper;
}

public class Spawner : MonoBehaviour
{
    public TeamCostume m_generic;
	public TeamCostume m_argentina;
    public TeamCostume m_brazil;
    public TeamCostume m_chile;
    public TeamCostume m_england;
    public TeamCostume m_france;
    public TeamCostume m_germany;
    public TeamCostume m_holand;
    public TeamCostume m_italy;
    public TeamCostume m_korea;
    public TeamCostume m_mexico;
    public TeamCostume m_russia;
    public TeamCostume m_spain;
    public TeamCostume m_usa;

    void Start()
    {
    }

    public GameObject[] Spawn()
    {
        Transform[] children = GetComponentsInChildren<Transform>();
		// Sized by every transform, this one included, so slots after the last matching marker
		// stay null.
		GameObject[] spawned = new GameObject[children.Length];
        SpawnChildren(children, ref spawned);
		return spawned;
    }
	private void SpawnChildren(Transform[] children, ref GameObject[] spawned)
	{
        int count = 0;

		TeamTicket team = Store.GetInstance().Team;
        TeamTicket oponent = Store.GetInstance().Oponent;
		
        // Costume returns null for ids without a case.
        TeamCostume team_costume = Costume(team.TeamId);
        TeamCostume oponent_costume = Costume(oponent.TeamId);
		
        for (int i = 0; i < children.Length; i++ )
        {
            if (children[i].gameObject.name == "Player")
            {
                // The int overload of Random.Range excludes its upper bound, so any index of the
                // array can be picked. Adding 180 to the yaw turns the spawned player around.
                GameObject go = Instantiate(oponent_costume.player[Random.Range(0, oponent_costume.player.Length)], children[i].position, children[i].rotation) as GameObject;
                Vector3 eular = go.transform.eulerAngles;
                eular.y += 180f;
                go.transform.eulerAngles = eular;
                spawned[count++] = go;
            }
            else if (children[i].gameObject.name == "Goal Keeper")
            {
                GameObject go = Instantiate(oponent_costume.keeper[Random.Range(0, oponent_costume.keeper.Length)], children[i].position, children[i].rotation) as GameObject;
                Vector3 eular = go.transform.eulerAngles;
                eular.y += 180f;
                go.transform.eulerAngles = eular;
                spawned[count++] = go;
            }
            else if (children[i].gameObject.name == "Ball")
            {
                // The ball keeps the marker's rotation unchanged.
                spawned[count++] = Instantiate(team_costume.ball[Random.Range(0, team_costume.ball.Length)], children[i].position, children[i].rotation) as GameObject;
            }
        }
	}

    /// <summary>
    /// Unknown maps to the generic costume, and any other id without a case returns null.
    /// </summary>
    protected virtual TeamCostume Costume(TeamIds team)
	{
		TeamCostume value = null;

		switch(team)
		{
			case TeamIds.Argentina: 	value = m_argentina; 	break;
			case TeamIds.Brazil: 		value = m_brazil; 		break;
			case TeamIds.Chile:			value = m_chile; 		break;
			case TeamIds.England:		value = m_england;		break;
			case TeamIds.France:		value = m_france;		break;
			case TeamIds.Germany:		value = m_germany;		break;
			case TeamIds.Holand:		value = m_holand;		break;
			case TeamIds.Italy:			value = m_italy;		break;
			case TeamIds.Korea:			value = m_korea;		break;
			case TeamIds.Mexico:		value = m_mexico;		break;
			case TeamIds.Russia:		value = m_russia;		break;
			case TeamIds.Spain:			value = m_spain;		break;
			case TeamIds.Unknown:		value = m_generic;		break;
			case TeamIds.USA:			value = m_usa;			break;
		}

		return value;
    }
}
