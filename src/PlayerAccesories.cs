/*
 * With probability m_chanceOfSpawn, attaches one randomly chosen accessory prefab as a child. The
 * accessory is offset from this object by the prefab's own position.
 */
using UnityEngine;

public class PlayerAccesories : MonoBehaviour 
{
    public GameObject[] m_accesories;
    [Range(0, 1f)]public float m_chanceOfSpawn;

    void Start() 
    {
	    if ( Random.Range(0f,1f) <= m_chanceOfSpawn && m_accesories.Length > 0 )
        {
            GameObject prefab =  m_accesories[Random.Range(0, m_accesories.Length)];
            GameObject go = Instantiate(prefab, transform.position + prefab.transform.position, transform.rotation) as GameObject;
            go.transform.parent = transform;
        }
	}
}
