/*
 * Spawns a random number of target prefabs at random points inside an area collider. Each
 * placement is retried so it does not overlap targets already placed, and the method returns their
 * Target components.
 */
using UnityEngine;

public class TargetSpawner : MonoBehaviour
{
    public Collider m_area;
    public GameObject[] m_targets;
    public int m_minCount = 1, m_maxCount = 1;
    public bool m_freezeX = false, m_freezeY = false, m_freezeZ = false;
    public Vector3 m_minimun;

    public Target[] Spawn()
    {
        // The int overload excludes the maximum, hence the +1: min 1 and max 3 give 1, 2 or 3
        // targets.
        int count = UnityEngine.Random.Range(m_minCount, m_maxCount + 1);

		if (count <= 0)
		{
			return null;
		}

        Target[] go = new Target[count];

        for(int i = 0; i < count; i++)
        {
            GameObject clon = Instantiate(m_targets[UnityEngine.Random.Range(0, m_targets.Length)], transform.position, transform.rotation) as GameObject;
			
			int j = 0;
			do
			{
	            Vector3 position = m_area.bounds.center;
	            Vector3 distance = Vector3.zero;
	            // Each offset runs from m_minimun up to half the area size minus half the clone
	            // size, then takes a random sign. With area width 10 and clone width 2, the offset
	            // reaches 4, which puts the clone's edge at the area's edge.
	            distance.x = Random.Range(m_minimun.x, m_area.bounds.size.x * 0.5f - clon.collider.bounds.size.x * 0.5f);
	            distance.y = Random.Range(m_minimun.y, m_area.bounds.size.y * 0.5f - clon.collider.bounds.size.y * 0.5f);
	            distance.z = Random.Range(m_minimun.z, m_area.bounds.size.z * 0.5f - clon.collider.bounds.size.z * 0.5f);
            	
				if (Random.Range(0, 2) == 0)
	                distance.x *= -1f;
	            if (Random.Range(0, 2) == 0)
	                distance.y *= -1f;
	            if (Random.Range(0, 2) == 0)
	                distance.z *= -1f;
	
	            position += distance;
	
	            // Frozen axes take the spawner's own coordinate instead of the random one.
	            if (m_freezeX)
	                position.x = transform.position.x;
	            if (m_freezeY)
	                position.y = transform.position.y;
	            if (m_freezeZ)
	                position.z = transform.position.z;
	
	            clon.transform.position = position;

				j++;
			}while (Intersects(clon, go) && j < 16);

			// When the last try still overlaps, the clone is destroyed and its slot stays null.
			if (Intersects(clon, go))
			{
				Destroy(clon);
			}
			else
			{
            	go[i] = clon.GetComponent<Target>();
			}
        }

        return go;
    }

    /// <summary>
    /// Compares the clone's bounds with every placed target and skips empty slots. The slot for the
    /// current clone is still empty while the clone is being placed.
    /// </summary>
    protected bool Intersects(GameObject target, Target[] list)
    {
        for(int i = 0; i < list.Length; i++)
        {
            if (list[i] != null && list[i] != target)
            {
                if (target.collider.bounds.Intersects(list[i].collider.bounds))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
