/*
 * When the Store finds the Power powerup and reports it as equipped, spawns the fire prefab here
 * as a child, keeping the prefab's own rotation.
 */
using UnityEngine;
using Market;
public class PowerupBehaviour : MonoBehaviour 
{
    [SerializeField]protected GameObject m_fire;

	void Start() 
    {
        PowerupTicket fire = Store.GetInstance().FindPowerup(PowerupIds.Power);
        if (fire != null)
        {
            if (Store.GetInstance().IsEquipped(fire))
            {
                GameObject go = Instantiate(m_fire, transform.position, m_fire.transform.rotation) as GameObject;
                go.transform.parent = transform;
            }
        }
	}
}
