/*
 * Target that may get a random velocity at start and bounces inside a box, checked against its
 * collider bounds. When a Ball-tagged collider enters its trigger, it picks the smallest bonus
 * radius that still covers the hit distance and raises CollisionEnter with that bonus. On the
 * first such hit it breaks into physics-driven child pieces, plays its sound and stops moving. The
 * detached pieces are remembered so they are destroyed along with the target.
 */
using UnityEngine;

[RequireComponent (typeof(Collider))]
[RequireComponent (typeof(AudioSource))]
public class Target : MonoBehaviour {

	public delegate void CollisionHandler(Target target, TargetBonus bonus, Collider other);
	public event CollisionHandler CollisionEnter;

	public Vector3 m_movementBoundsMin;
	public Vector3 m_movementBoundsMax;

	public Vector3 m_velocityMin;
	public Vector3 m_velocityMax;

	[Range(0.0f, 1.0f)]
	public float m_chanceOfMovement;

	public bool m_freezeMovementX = false;
	public bool m_freezeMovementY = false;
	public bool m_freezeMovementZ = false;

	public TargetBonus[] m_bonus;

	protected Vector3 m_velocity;
	protected bool m_collided;

	protected Transform[] m_childs;

	void Start ()
	{
		m_collided = false;
		m_velocity = Vector3.zero;

		// The target moves with probability m_chanceOfMovement; e.g. 0.3 moves about three targets
		// in ten, while the rest keep zero velocity.
		if(Random.Range(0.0f, 1.0f) <= m_chanceOfMovement)
		{
			if(!m_freezeMovementX)
			{
				m_velocity.x = Random.Range(m_velocityMin.x, m_velocityMax.x);
				
				// Integer Random.Range excludes the upper bound, so this yields 0 or 1 and flips
				// the direction half the time.
				if( Random.Range(0, 2) == 0 )
				{
					m_velocity.x *= -1.0f;
				}
			}

			if(!m_freezeMovementY)
			{
				m_velocity.y = Random.Range(m_velocityMin.y, m_velocityMax.y);

				if( Random.Range(0, 2) == 0 )
				{
					m_velocity.y *= -1.0f;
				}
			}

			if(!m_freezeMovementZ)
			{
				m_velocity.z = Random.Range(m_velocityMin.z, m_velocityMax.z);

				if( Random.Range(0, 2) == 0 )
				{
					m_velocity.z *= -1.0f;
				}
			}
		}
	}

	void OnDestroy()
	{
		if(m_childs != null)
		{
			foreach (Transform child in m_childs)
			{
				if(child != null)
				{
					Destroy(child.gameObject);
				}
			}
		}
	}
	
	void Update ()
	{
	
	}

	void FixedUpdate()
	{
		if(!m_collided)
		{
			transform.position += m_velocity * Time.fixedDeltaTime;

			// Bounds are checked after moving, so the target can pass an edge by one step before
			// turning.
			Bounds collideBounds = collider.bounds;

			// The velocity flips only while moving outward. A target still past the edge on the
			// next step therefore keeps heading inward instead of flipping back.
			if(collideBounds.max.x >= m_movementBoundsMax.x && m_velocity.x > 0.0f)
			{
				m_velocity.x *= -1.0f;
			}
			
			if(collideBounds.max.y >= m_movementBoundsMax.y && m_velocity.y > 0.0f)
			{
				m_velocity.y *= -1.0f;
			}
			
			if(collideBounds.max.z >= m_movementBoundsMax.z && m_velocity.z > 0.0f)
			{
				m_velocity.z *= -1.0f;
			}
			
			if(collideBounds.min.x <= m_movementBoundsMin.x && m_velocity.x < 0.0f)
			{
				m_velocity.x *= -1.0f;
			}
			
			if(collideBounds.min.y <= m_movementBoundsMin.y && m_velocity.y < 0.0f)
			{
				m_velocity.y *= -1.0f;
			}
			
			if(collideBounds.min.z <= m_movementBoundsMin.z && m_velocity.z < 0.0f)
			{
				m_velocity.z *= -1.0f;
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Ball"))
		{
			Vector3 closestPoint = collider.ClosestPointOnBounds(other.transform.position);
			// distance runs from the target's centre to the surface point nearest the ball. E.g.
			// radii 1 and 3 with distance 2 pick the radius-3 bonus, and distance 0.5 picks radius
			// 1.
			Vector3 point = transform.position - closestPoint;

			float distance = point.magnitude;

			float nearestRange = float.MaxValue;
			TargetBonus nearestBonus = null;
			for(int i = 0; i < m_bonus.Length; ++i)
			{
				if(distance <= m_bonus[i].radius)
				{
					if(m_bonus[i].radius < nearestRange)
					{
						nearestRange = m_bonus[i].radius;
						nearestBonus = m_bonus[i];
					}
				}
			}

			if(nearestBonus != null)
			{
				// The event is raised for every qualifying hit, including hits after the target
				// has already broken apart.
				if(CollisionEnter != null)
				{
					CollisionEnter(this, nearestBonus, other);
				}
				
				if( !m_collided )
				{
					Explode(other);
					audio.Play();
					m_collided = true;
				}
			}
		}
	}

	private void Explode(Collider other)
	{
		// GetComponentsInChildren includes this object's own transform, which the loop skips.
		m_childs = GetComponentsInChildren<Transform>();

		foreach(Transform child in m_childs)
		{
			if(child == transform)
				continue;

			Collider col = child.GetComponent<Collider>();
			if(col != null)
			{
				if(!col.enabled)
				{
					col.enabled = true;
				}
			}
			else
			{
				child.gameObject.AddComponent<BoxCollider>();
			}

			if(child.GetComponent<Rigidbody>() == null)
			{

				Rigidbody cRigidbody = child.gameObject.AddComponent<Rigidbody>();
				cRigidbody.mass = 5f;
				
				// Each piece is pushed directly away from the ball with a random impulse of 4 to
				// 10.
				Vector3 pushDir = (transform.position - other.transform.position).normalized;
				pushDir *= Random.Range(4f, 10f);
				
				cRigidbody.AddForce(pushDir, ForceMode.Impulse);
			}

			// Unparenting lets each piece move on its own; m_childs keeps them so OnDestroy can
			// remove them.
			child.parent = null;
		}

		if(collider != null)
		{
			collider.enabled = false;
		}
	}
}
