/*
 * Drives a goalkeeper or wall defender that watches an assigned ball and plays animator states in
 * response. Unity's Start, Update and FixedUpdate only forward to virtual hooks, and PlayerStart
 * caches the state hashes and subscribes to the child collider events. Each FixedUpdate, while a
 * ball is set and detection is on, the ball's distance is pushed into a short history and compared
 * with m_range. The frame where the ball crosses into range calls BallDetected, and later in-range
 * frames call BallInRange, which dispatches on the tactical position. Both reactions predict where
 * the ball will hit layer 10 and how soon, then choose an animation.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class Player : MonoBehaviour
{
    /// <summary>
    /// Size of the distance history. Only the last two entries are read in this class, so the rest
    /// just bound the list.
    /// </summary>
    private const int MAX_DISTANCES = 10;
    protected int m_animIdle;
    protected int m_animIdle_01;
    protected int m_animIdle_Wall_01;
    protected int m_animWall;
    protected int m_animWallU;
    protected int m_animInterceptU;
    protected int m_animInterceptD;
    protected int m_animInterceptRM;
    protected int m_animInterceptRML;
    protected int m_animInterceptRU;
    protected int m_animInterceptRUL;
    protected int m_animInterceptRD;
    protected int m_animInterceptLM;
    protected int m_animInterceptLML;
    protected int m_animInterceptLU;
    protected int m_animInterceptLUL;
    protected int m_animInterceptLD;
    protected int m_animInterceptLDL;
    protected int m_animIntercept;

    public PlayerPosition m_tacticalPosition;
	/// <summary>
	/// Distance at which the ball counts as in range; it is also the raycast length used to predict
	/// the contact point.
	/// </summary>
	[Range(0, 100)]public float m_range;
	/// <summary>
	/// Upper limit for a goalkeeper's reaction ratio and, for a wall player, for the predicted
	/// seconds until contact.
	/// </summary>
	[Range(0, 10)]public float m_reaction;
    /// <summary>
    /// Bounds for the random animator speed applied by Wall.
    /// </summary>
    [Range(0.25f, 1f)]public float m_minSpeed = 0.5f;
    [Range(0.25f, 1f)]public float m_maxSpeed = 1f;
    public bool m_jump = false;
    /// <summary>
    /// Child colliders whose CollisionEnter events PlayerStart subscribes, so that a ball hit plays
    /// the sound.
    /// </summary>
    public ColliderEvents[] m_colliders;
    /// <summary>
    /// Horizontal distances from the keeper to the contact point choose between long and short
    /// dives. Height thresholds choose the up, middle or down variants.
    /// </summary>
    [Range(0, 10)]public float m_distanceForLongJump;
    [Range(0, 10)]public float m_distanceForShortJump;
    [Range(0, 10)]public float m_distanceForUpJump;
    [Range(0, 10)]public float m_distanceForMiddleJump;
    /// <summary>
    /// Optional debug readouts. When the distance text is assigned, CalculateContactPoint also
    /// draws its ray and its hit point.
    /// </summary>
    public GUIText m_devDistanceTXT;
    public GUIText m_devReactionTXT;

    public PlayerPosition TacticalPosition
    {
        get { return m_tacticalPosition; }
    }

    protected Rigidbody m_ball;
    public Rigidbody Ball
    {
        get { return m_ball; }
        set { m_ball = value; }
    }

    protected bool m_detection;
    public bool BallDetection
    {
        get { return m_detection; }
        set { m_detection = value; }
    }

	protected List<float> m_distances;
    /// <summary>
    /// Set when a reaction fires. WallBallInRange stops jumping once it is set, and nothing in this
    /// class clears it after PlayerStart.
    /// </summary>
    protected bool m_actionOccured;

    protected Animator m_animator;
    public Animator AnimatorController
    {
        get { return m_animator; }
    }

	/// <summary>
	/// Unity messages forward to virtual hooks, so subclasses change behaviour by overriding
	/// PlayerStart, PlayerUpdate and PlayerFixedUpdate.
	/// </summary>
	void Start() 
    {
        PlayerStart();
	}
	
	void Update() 
    {
        PlayerUpdate();
	}
    void FixedUpdate()
    {
        PlayerFixedUpdate();
    }

    protected virtual void PlayerStart() 
    {
		// The capacity is only a starting size; PlayerFixedUpdate trims the list itself.
		m_distances = new List<float>(MAX_DISTANCES);
        m_detection = false;
        m_actionOccured = false;

        // Full-path hashes such as Base Layer.Intercept Up are passed to Animator.Play. The short
        // names Intercept and Wall are compared with state tag hashes.
        m_animator = GetComponent<Animator>();
        m_animIdle = Animator.StringToHash("Idle");
        m_animIdle_01 = Animator.StringToHash("Base Layer.Idle");
        m_animIdle_Wall_01 = Animator.StringToHash("Base Layer.Idle Wall");
        m_animWall = Animator.StringToHash("Wall");
        m_animWallU = Animator.StringToHash("Base Layer.Wall Up");
        
        m_animInterceptLD = Animator.StringToHash("Base Layer.Intercept Left Down");
        m_animInterceptLDL = Animator.StringToHash("Base Layer.Intercept Left Down Long");
        m_animInterceptLM = Animator.StringToHash("Base Layer.Intercept Left Middle");
        m_animInterceptLML = Animator.StringToHash("Base Layer.Intercept Left Middle Long");
        m_animInterceptLU = Animator.StringToHash("Base Layer.Intercept Left Up");
        m_animInterceptLUL = Animator.StringToHash("Base Layer.Intercept Left Up Long");
        m_animInterceptRD = Animator.StringToHash("Base Layer.Intercept Right Down");
        m_animInterceptRM = Animator.StringToHash("Base Layer.Intercept Right Middle");
        m_animInterceptRML = Animator.StringToHash("Base Layer.Intercept Right Middle Long");
        m_animInterceptRU = Animator.StringToHash("Base Layer.Intercept Right Up");
        m_animInterceptRUL = Animator.StringToHash("Base Layer.Intercept Right Up Long");
        m_animInterceptU = Animator.StringToHash("Base Layer.Intercept Up");
        m_animInterceptD = Animator.StringToHash("Base Layer.Intercept Down");
        m_animIntercept = Animator.StringToHash("Intercept");

        // Wall players go straight into their idle wall pose at a random speed, before any ball is
        // assigned.
        if (m_tacticalPosition == PlayerPosition.Wall)
        {
            Wall();
        }

        foreach (ColliderEvents col in m_colliders)
        {
            col.CollisionEnter += new ColliderEvents.CollisionHandler(CollisionEnter);
        }
    }
    
    protected virtual void PlayerUpdate() { }

    /// <summary>
    /// Example with m_range 5: a history ending 6.2, 4.8 calls BallDetected once, and a next sample
    /// of 4.1 follows 4.8, so it calls BallInRange. A single sample triggers nothing because two
    /// entries are needed.
    /// </summary>
    protected virtual void PlayerFixedUpdate()
    {
        if (m_ball != null && m_detection)
        {
            Vector3 distance = (m_ball.transform.position - transform.position);
            float mag = distance.magnitude;

            // Drops the oldest entries so that, after the Add, the list holds at most
            // MAX_DISTANCES values.
            while (m_distances.Count >= MAX_DISTANCES && m_distances.Count > 0)
            {
                m_distances.RemoveAt(0);
            }
            m_distances.Add(mag);

            if (m_distances.Count > 1 && m_distances[m_distances.Count - 1] <= m_range)
            {
                if (m_distances[m_distances.Count - 2] > m_range)
                {
                    BallDetected(m_ball, m_distances[m_distances.Count - 1]);
                }
                else
                {
                    BallInRange(m_ball, m_distances[m_distances.Count - 1]);
                }
            }
        }
    }
    /// <summary>
    /// Plays the object's AudioSource when a collider tagged Ball touches any subscribed child
    /// collider.
    /// </summary>
    private void CollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Ball"))
        {
            audio.Play();
        }
    }
    /// <summary>
    /// Empty in the base class, so the goalkeeper and wall reactions start only on the second
    /// consecutive in-range frame.
    /// </summary>
    protected virtual void BallDetected(Rigidbody ball, float distance) { }
    protected virtual void BallInRange(Rigidbody ball, float distance) 
    {
        if (m_tacticalPosition == PlayerPosition.GoalKeeper)
        {
            GKBallInRange(ball, distance);
        }
        else if (m_tacticalPosition == PlayerPosition.Wall)
        {
            WallBallInRange(ball, distance);
        }
    }

    /// <summary>
    /// Casts from the ball along its velocity for up to m_range, against layer 10 only. It returns
    /// the hit point, or Vector3.zero when nothing is hit, in which case callers measure toward the
    /// world origin.
    /// </summary>
    protected Vector3 CalculateContactPoint(Rigidbody obj)
    {
        Vector3 dir = obj.velocity.normalized;
        Vector3 result = Vector3.zero;

        Ray ray = new Ray(obj.transform.position, dir);
        RaycastHit hitInfo;
        int mask = 1 << 10;
        if (Physics.Raycast(ray, out hitInfo, m_range, mask))
        {
            result = hitInfo.point;
        }

        if (m_devDistanceTXT != null)
        {
            Debug.DrawLine(ray.origin, ray.origin + ray.direction * m_range);
            Debug.DrawLine(result, result + Vector3.up, Color.red);
        }

        return result;
    }
    /// <summary>
    /// Gives the seconds the ball needs to cover the straight-line distance to target at its
    /// current speed, with that speed held constant.
    /// </summary>
    protected float CalculateTime(Rigidbody obj, Vector3 target)
    {
        Vector3 dir = target - obj.transform.position;
        float dist = dir.magnitude;
        float vel = obj.velocity.magnitude;

        return dist / vel;
    }

    /// <summary>
    /// Checks the tag of the current state on layer 0, so every intercept state must carry the
    /// Intercept tag in the controller.
    /// </summary>
    public bool IsIntercepting()
    {
        if( AnimatorController.GetCurrentAnimatorStateInfo(0).tagHash == m_animIntercept )
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Same check as IsIntercepting, but against the Wall tag.
    /// </summary>
    public virtual bool IsWalling()
    {
        if(AnimatorController.GetCurrentAnimatorStateInfo(0).tagHash == m_animWall)
        {
            return true;
        }

        return false;
    }

    public virtual void Wall()
    {
        AnimatorController.speed = Random.Range(m_minSpeed, m_maxSpeed);
        AnimatorController.Play(m_animIdle_Wall_01);
    }

    /// <summary>
    /// With a nonzero speed, the reaction value reduces to the ball's distance to the contact point
    /// divided by the keeper's distance to it, because the speed cancels out. For example, 8 over 2
    /// gives 4, which dives when m_reaction is at least 4.
    /// </summary>
    protected virtual void GKBallInRange(Rigidbody ball, float distance)
    {
        Vector3 contactPoint = CalculateContactPoint(ball);
        float timeToReach = CalculateTime(ball, contactPoint);
        Vector3 toVector = (contactPoint - transform.position);
        float toDistance = toVector.magnitude;
        float reaction = timeToReach * ball.rigidbody.velocity.magnitude / toDistance;

        if (m_devReactionTXT != null)
        {
            m_devReactionTXT.text = "Reaction " + reaction;
        }

        // A dive is chosen only while no intercept state is playing, so a running dive is never
        // replaced mid-animation.
        if (!IsIntercepting())
        {
			if (reaction <= m_reaction)
            {
                // Negative x plays the Right states and positive x plays the Left states; x
                // exactly zero falls to plain up or down. Example: x -3 with long 4 and short 1.5
                // gives a short dive, and y 0.5 with up 1.2 and middle 0.3 then picks Intercept
                // Right Middle.
                if (toVector.x < 0f)
                {
					if (Mathf.Abs(toVector.x) >= m_distanceForLongJump)
                    {
						// In this long right branch, a height at or above the up distance plays
						// the long up state, and every other height plays the long middle state.
						if (toVector.y >= m_distanceForUpJump)
                        {
                            AnimatorController.Play(m_animInterceptRUL);
                        }
						else if (toVector.y <= m_distanceForMiddleJump)
                        {
                            AnimatorController.Play(m_animInterceptRML);
                        }
                        else
                        {
                            AnimatorController.Play(m_animInterceptRML);
                        }
                    }
					else if (Mathf.Abs(toVector.x) >= m_distanceForShortJump)
                    {
						if (toVector.y >= m_distanceForUpJump)
                        {
                            AnimatorController.Play(m_animInterceptRU);
                        }
						else if (toVector.y >= m_distanceForMiddleJump)
                        {
                            AnimatorController.Play(m_animInterceptRM);
                        }
                        else
                        {
                            AnimatorController.Play(m_animInterceptRD);
                        }
                    }
                    else
                    {
						// When the contact point is horizontally close to the keeper, only the
						// height decides between straight up and straight down.
						if (toVector.y >= m_distanceForUpJump)
                        {
                            AnimatorController.Play(m_animInterceptU);
                        }
                        else
                        {
                            AnimatorController.Play(m_animInterceptD);
                        }
                    }
                }
				else if (toVector.x > 0f)
                {
					if (toVector.x >= m_distanceForLongJump)
                    {
						if (toVector.y >= m_distanceForUpJump)
                        {
                            AnimatorController.Play(m_animInterceptLUL);
                        }
						else if (toVector.y >= m_distanceForMiddleJump)
                        {
                            AnimatorController.Play(m_animInterceptLML);
                        }
                        else
                        {
                            AnimatorController.Play(m_animInterceptLDL);
                        }
                    }
					else if (toVector.x >= m_distanceForShortJump)
                    {
						if (toVector.y >= m_distanceForUpJump)
                        {
                            AnimatorController.Play(m_animInterceptLU);
                        }
						else if (toVector.y >= m_distanceForMiddleJump)
                        {
                            AnimatorController.Play(m_animInterceptLM);
                        }
                        else
                        {
                            AnimatorController.Play(m_animInterceptLD);
                        }
                    }
                    else
                    {
						if (toVector.y >= m_distanceForUpJump)
                        {
                            AnimatorController.Play(m_animInterceptU);
                        }
                        else
                        {
                            AnimatorController.Play(m_animInterceptD);
                        }
                    }
                }
                else
                {
					if (toVector.y >= m_distanceForUpJump)
                    {
                        AnimatorController.Play(m_animInterceptU);
                    }
                    else
                    {
                        AnimatorController.Play(m_animInterceptD);
                    }
                }
            }

            // Set whenever the keeper was free to act, even when the reaction check chose no
            // animation.
            m_actionOccured = true;
            if (m_devDistanceTXT != null)
            {
                m_devDistanceTXT.text = "Distance " + toVector;
            }
		}
    }
    /// <summary>
    /// The wall jumps only when all of these hold: the predicted contact is within m_reaction
    /// seconds, the player is not already in a wall state, no action has occurred yet, and m_jump
    /// is on.
    /// </summary>
    protected virtual void WallBallInRange(Rigidbody ball, float distance)
    {
        Vector3 contactPoint = CalculateContactPoint(ball);
        float timeToReach = CalculateTime(ball, contactPoint);

        if (timeToReach <= m_reaction && !IsWalling() && !m_actionOccured)
        {
            if (m_jump == true)
            {
                AnimatorController.Play(m_animWallU);
                m_actionOccured = true;
            }
        }
    }
}
