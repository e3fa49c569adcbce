/*
 * Drives a tutorial step. A Ball-tagged collider entering the trigger freezes every moving
 * rigidbody and shows the second animation, and a touch drag of at least m_minimunDrag resumes
 * physics and removes the current animation. KickStart shows the first animation. Dragging away
 * the second animation schedules TutorialM.RestartKick two seconds later. PausePhysics and
 * ResumePhysics share two parallel lists of bodies and their saved velocities.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPhase : MonoBehaviour {

	public GameObject m_animationFirst;
	public GameObject m_animationSecond;

	[SerializeField]
	[Range(0.0f, 1.0f)]
	private float m_minimunDrag;

	private GameObject m_animationInstance;

	private List<Rigidbody> m_bodies;
	private List<Vector3> m_velocities;

	private Dictionary<int, Vector2> m_initialTouch;

	private bool m_paused;

	void Start () {
		m_initialTouch = new Dictionary<int, Vector2>();
		m_bodies = new List<Rigidbody>();
		m_velocities = new List<Vector3>();

		m_paused = false;
	}
	
	void Update () {

		foreach(Touch touch in Input.touches)
		{
			Vector2 position = touch.position;
			// Dividing by screen size makes drag lengths fractions of the screen, matching the 0
			// to 1 range of m_minimunDrag; e.g. 300 pixels across a 1000-pixel width is 0.3.
			position.x /= Screen.width;
			position.y /= Screen.height;

			if(touch.phase == TouchPhase.Began)
			{
				if(m_initialTouch.ContainsKey(touch.fingerId))
				{
					m_initialTouch[touch.fingerId] = position;
				}
				else
				{
					m_initialTouch.Add(touch.fingerId, position);
				}
			}
			else if(touch.phase == TouchPhase.Ended)
			{
				m_initialTouch.Remove(touch.fingerId);
			}

			if(touch.phase == TouchPhase.Moved)
			{
				if(m_initialTouch.ContainsKey(touch.fingerId))
				{
					float distance = (position - m_initialTouch[touch.fingerId]).magnitude;
					if(distance >= m_minimunDrag)
					{
						Drag();
						// Dropping the start point makes one drag call Drag only once; a new touch
						// must begin before it can trigger again.
						m_initialTouch.Remove(touch.fingerId);
					}

				}
			}
		}
	}

	void Drag()
	{
		ResumePhysics();

		if(m_animationInstance != null)
		{
			// Instantiate names copies as the prefab name plus "(Clone)", which is how the second
			// animation is recognised.
			if(m_animationInstance.name == m_animationSecond.name + "(Clone)")
			{
				Invoke("Restart", 2.0f);
			}

			Destroy(m_animationInstance);
			m_animationInstance = null;
		}
	}

	void PausePhysics()
	{
		Rigidbody[] bodies = FindObjectsOfType<Rigidbody>();
		foreach(Rigidbody body in bodies)
		{
			// Only bodies that were not kinematic are recorded, so those already kinematic stay
			// that way on resume. The shared index pairs each body with its velocity.
			if(!body.isKinematic)
			{
				body.isKinematic = true;

				m_bodies.Add(body);
				m_velocities.Add(body.velocity);
			}
		}

		m_paused = true;
	}

	void ResumePhysics()
	{
		if(m_paused)
		{
			for(int i = 0; i < m_bodies.Count; ++i)
			{
				// Bodies destroyed during the pause are skipped, while their velocity entries keep
				// the two lists aligned.
				if(m_bodies[i] != null)
				{
					m_bodies[i].isKinematic = false;
					m_bodies[i].velocity = m_velocities[i];
				}
			}

			m_bodies.Clear ();
			m_velocities.Clear ();

			m_paused = false;
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Ball"))
		{
			PausePhysics();
			if(m_animationInstance != null)
			{
				Destroy(m_animationInstance);
			}
			m_animationInstance = (GameObject)Instantiate(m_animationSecond);
		}
	}

	public void KickStart()
	{
		if(m_animationInstance != null)
		{
			Destroy(m_animationInstance);
		}
		m_animationInstance = (GameObject)Instantiate(m_animationFirst);
	}

	void Restart()
	{
		TutorialM tutorialM = FindObjectOfType<TutorialM>();
		if(tutorialM != null)
		{
			tutorialM.RestartKick();
		}
	}
}
