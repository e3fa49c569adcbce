using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Checks the registered unscaled physics objects against each other every frame, so it keeps
/// working while Time.timeScale is 0, and tells each object as a contact begins, goes on and ends.
/// </summary>
public class UnscaledPhysicsController : MonoBehaviour
{
	public static UnscaledPhysicsController instance;

	private List<UnscaledPhysicsObject> m_objects = new List<UnscaledPhysicsObject>();
	// Last frame's contacts of each object, keyed by the other object
	private Dictionary<UnscaledPhysicsObject, Dictionary<UnscaledPhysicsObject, UnscaledCollision>> m_contacts = new Dictionary<UnscaledPhysicsObject, Dictionary<UnscaledPhysicsObject, UnscaledCollision>>();

	void Awake()
	{
		instance = this;
	}

	public void AddPhysicsObject(UnscaledPhysicsObject physicsObject)
	{
		if (!m_objects.Contains(physicsObject))
		{
			m_objects.Add(physicsObject);
		}
	}

	public void RemovePhysicsObject(UnscaledPhysicsObject physicsObject)
	{
		m_objects.Remove(physicsObject);
		m_contacts.Remove(physicsObject);
	}

	void Update()
	{
		// Objects may leave the list from their collision messages
		List<UnscaledPhysicsObject> objects = new List<UnscaledPhysicsObject>(m_objects);

		foreach (UnscaledPhysicsObject physicsObject in objects)
		{
			if (!m_objects.Contains(physicsObject))
				continue;

			Dictionary<UnscaledPhysicsObject, UnscaledCollision> previous;
			if (!m_contacts.TryGetValue(physicsObject, out previous))
			{
				previous = new Dictionary<UnscaledPhysicsObject, UnscaledCollision>();
			}

			Dictionary<UnscaledPhysicsObject, UnscaledCollision> current = new Dictionary<UnscaledPhysicsObject, UnscaledCollision>();
			foreach (UnscaledCollision collision in physicsObject.CheckCollision(m_objects))
			{
				current[collision.other] = collision;
			}

			foreach (UnscaledCollision collision in current.Values)
			{
				if (previous.ContainsKey(collision.other))
				{
					physicsObject.SendUnscaledCollisionStay(collision);
				}
				else
				{
					physicsObject.SendUnscaledCollisionEnter(collision);
				}
			}

			foreach (UnscaledCollision collision in previous.Values)
			{
				if (!current.ContainsKey(collision.other))
				{
					physicsObject.SendUnscaledCollisionExit(collision);
				}
			}

			if (m_objects.Contains(physicsObject))
			{
				m_contacts[physicsObject] = current;
			}
		}
	}
}
