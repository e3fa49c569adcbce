using UnityEngine;
using System.Collections.Generic;
using Market;
using AlbeTix.IxviRo;

/// <summary>
/// Base game loop: spawns a kick, tracks goals and misses, keeps score and high score, and hands
/// mode-specific rules to subclasses.
/// </summary>
public class Game : MonoBehaviour {

	public Goal m_goal;

	public GameObject m_markerSuccess = null;
	public GameObject m_markerMiss = null;

	public Spawner[] m_spawners = null;
	public FlagSpawner[] m_flagSpawners = null;
	public float m_timeUntilRestart = 0.0f;

	public CameraMotion m_camera = null;
	public HUD m_hud;
	public GameIntro m_intro = null;
	
	protected DraggingPhysics m_ball = null;
	protected Player m_goalKeeper = null;
	protected List<Player> m_players = null;

	protected List<GameObject> m_markers = null;
	
	protected bool m_respawnEnabled = false;
	protected int m_score = 0;
	protected int m_highScore = 0;
	protected bool m_wasGoal = false;

	public DraggingPhysics ball
	{
		get
		{
			return m_ball;
		}
	}

	public bool RespawnEnabled
	{
		get
		{
			return m_respawnEnabled;
		}
		set
		{
			m_respawnEnabled = value;
		}
	}

	public int Score
	{
		get
		{
			return m_score;
		}
		set
		{
			SetScore( value );
		}
	}

	public int HighScore
	{
		get
		{
			return m_highScore;
		}
		set
		{
			SetHighScore( value );
		}
	}

	public bool WasGoal
	{
		get
		{
			return m_wasGoal;
		}
	}

	// Use this for initialization
	private void Start () 
	{
		GameStart ();
	}
	
	// Called whenever this class is destroyed
	private void OnDestroy()
	{
		GameDestroy ();
	}

	// Update is called once per frame
	private void Update () 
	{
		GameUpdate ();
	}

	private void FixedUpdate()
	{
		GameFixedUpdate ();
	}

	protected virtual void GameStart()
	{
		// The high score is reset here; subclasses reload their saved value after this call.
		m_highScore = 0;
		m_score = 0;
		
		m_respawnEnabled = true;

		m_players = new List<Player> ();
		m_markers = new List<GameObject> ();

		if (m_goal != null)
			m_goal.GoalAreaEnter += GoalCollisionEnter;
		
		SpawnKick ();

		// m_flagSpawners must be assigned; a null array throws here.
		foreach (FlagSpawner spawner in m_flagSpawners)
			spawner.Spawn ();

        IxviRo.GetInstance().EnterGame();
        Configuration.GetInstance().GameSessionCount++;
    }

	protected virtual void GameDestroy()
	{
        IxviRo.GetInstance().ExitGame();
    }

	protected virtual void GameUpdate()
	{
		if (m_intro != null)
		{
			if (IsIntroPlaying ())
			{
				IntroPlaying();
			}
			else 
			{
				IntroNotPlaying();
			}
		}
	}

	protected virtual void GameFixedUpdate()
	{
		
	}
	
	// Called when the time it takes to restart the kick has elapsed
	protected virtual void RestartTimeElapsed()
	{
		RestartKick ();
	}

	// Restarts the kick
	public virtual void RestartKick()
	{
		// A kick that ends without a goal counts as a miss, and the flag is cleared for the next
		// kick.
		if (!m_wasGoal)
		{
			GoalMissed ();
		}
		m_wasGoal = false;
		
		if (m_respawnEnabled)
		{
			// Destroy any old kick
			DestroyKick ();
			
			// Spawn a new kick
			SpawnKick ();
		}
	}

	// Destroys the current kick
	protected virtual void DestroyKick()
	{
		// Destroy ball
		if (m_ball != null)
		{
			Destroy (m_ball.gameObject);
			m_ball = null;
		}
		
		// Destroy players
		foreach (Player player in m_players)
		{
			Destroy (player.gameObject);
		}
		m_players.Clear ();

		// Destroy goal keeper
		if (m_goalKeeper != null)
		{
			Destroy (m_goalKeeper.gameObject);
			m_goalKeeper = null;
		}
		
		foreach (GameObject marker in m_markers)
		{
			Destroy (marker);
		}
		m_markers.Clear ();

		// Stop camera rolling
		if (m_camera != null)
		{
			m_camera.StopLook();
			m_camera.StopMotion();
		}
	}
	
	// Spawns the kick
	protected virtual void SpawnKick()
	{
		// Select a random spawner
		if (m_spawners.Length > 0)
		{
			// Random.Range with int bounds excludes the upper bound, so every index is valid.
			Spawner spawner = m_spawners [Random.Range (0, m_spawners.Length)];
			
			// Spawn the stuff
			GameObject[] kickStuff = spawner.Spawn ();
			
			// Was the ball spawned?
			foreach (GameObject o in kickStuff)
			{
				if (o != null)
				{
					if (o.tag == "Ball")
					{
						m_ball = o.GetComponent<DraggingPhysics>();
						m_ball.Target = m_goal.gameObject;

						m_ball.CollisionEnter += BallCollisionEnter;
						m_ball.CollisionExit += BallCollisionExit;
						m_ball.Kicked += BallKicked;						
						// Only the first object tagged "Ball" is used.
						break;
					}
				}
			}
			
			// Gather spawned players
			foreach (GameObject o in kickStuff)
			{
				if (o != null)
				{
					if (o.tag == "Player")
					{
						Player player = o.GetComponent<Player>();
						// Players are wired to m_ball, so the spawner must yield a ball before any
						// player can use it.
						player.Ball = m_ball.rigidbody;

						// The keeper is told apart only by its object name.
						if (o.name == "Goal Keeper")
						{
							m_goalKeeper = player;
						}
						else 
						{
							m_players.Add (player);
						}
					}
				}
			}

			// Make the camera start "watching"
			if (m_camera != null)
			{
				m_camera.Look(m_ball.gameObject, m_goal.gameObject);
			}
		}
	}

	// Called when the ball is kicked
	protected virtual void BallKicked(GameObject o, Vector3 direction, float power)
	{
		// Notify the goal keeper that the ball has been kicked
		if (m_goalKeeper != null)
			m_goalKeeper.BallDetection = true;
		
		// Notify all the players that the ball has been kicked
		foreach(Player player in m_players)
		{
			player.BallDetection = true;
		}		

		// Animate the camera's motion
		if (m_camera != null)
		{
			m_camera.KickMotion ( m_goal.gameObject );

			// Start looking at the goal
			m_camera.BeginLook(m_goal.gameObject);
		}		
		
		// If time remains before the kick is restarted, start a timer while
		// this thing keeps playing on
		if (m_timeUntilRestart > 0.0f)
		{
			// Restart is scheduled from the kick, not from the goal, so every kick ends through
			// RestartKick.
			Invoke("RestartTimeElapsed", m_timeUntilRestart);			
		}
	}

	// Called when something is no longer colliding with the ball
	protected virtual void BallCollisionExit(GameObject o, Collision collision)
	{
		
	}

	// Called when something has collided with the ball
	protected virtual void BallCollisionEnter(GameObject o, Collision collision)
	{
		// Was the ball collided with the stadium
		if (collision.collider.tag == "Stadium")
		{
			// Was the ball kicked?
			if (m_ball.Shooted)
			{
				// Mark where a kick without a goal first lands
				if (m_ball.CurveEnabled && !WasGoal)
					InstanceMarkerMiss (m_ball.transform.position);
				// Stop curving
				m_ball.CurveEnabled = false;
			}
		}
	}

	// Called when something is triggering the goal
	protected virtual void GoalCollisionEnter(GameObject o, Collider other)
	{
		// Was the ball the colliding object
		if (other.tag == "Ball")
		{
			// Was no goal scored yet?
			if (!WasGoal)
			{
				Goal();
			}
		}
	}

	// Called when the ball has collided with the goal
	protected virtual void Goal()
	{
		m_wasGoal = true;
		InstanceMarkerSuccess (m_ball.transform.position);
	}

	// Instances a marker showing that the goal was captured
	protected virtual void InstanceMarkerSuccess(Vector3 position)
	{
		if (m_markerSuccess != null)
		{
			Vector3 angles = Vector3.zero;
			// Markers are placed rotated 45 degrees around z.
			angles.z = 45.0f;
			
			Quaternion quat = Quaternion.identity;
			quat.eulerAngles = angles;
			
			m_markers.Add( (GameObject)Instantiate (m_markerSuccess, position, quat) );
		}
	}

	// Instances a marker showing that the goal was missed
	protected virtual void InstanceMarkerMiss(Vector3 position)
	{
		if (m_markerMiss != null)
		{
			Vector3 angles = Vector3.zero;
			angles.z = 45.0f;
			
			Quaternion quat = Quaternion.identity;
			quat.eulerAngles = angles;
			
			m_markers.Add( (GameObject)Instantiate (m_markerMiss, position, quat) );
		}
	}

	// Called when a goal was missed
	protected virtual void GoalMissed()
	{

	}

	protected virtual void GameOver()
	{
		RespawnEnabled = false;
		m_ball.DragEnabled = false;
	}

	protected virtual void AddScore(int score)
	{
		SetScore (m_score + score);
	}

	protected virtual void SetScore(int score)
	{
		// With the points powerup equipped, only the added amount is multiplied: from 100, adding
		// 50 with a 2x multiplier gives 200.
		PowerupTicket pts = Store.GetInstance ().FindPowerup (PowerupIds.Points);
		if (pts != null && pts.Equipped)
		{
			int difference = score - m_score;
			score -= difference;
			score += System.Convert.ToInt32(difference * pts.Multiplier [0]);
		}
	
		m_score = score;
		
		if (m_hud != null)
		{
			m_hud.DisplayScore (m_score);
		}
		
		// Raising the high score also saves it in subclasses that override SetHighScore.
		if (Score > HighScore)
		{
			SetHighScore (Score);
		}
	}

	protected virtual void SetHighScore(int score)
	{
		m_highScore = score;
		
		if (m_hud != null)
			m_hud.DisplayHighScore (m_highScore);
	}

	protected virtual bool IsIntroPlaying()
	{
		if (m_intro == null)
			return false;
		return m_intro.IsPlaying ();
	}
	
	protected virtual void IntroPlaying()
	{
		if (m_ball != null)
			m_ball.DragEnabled = false;
	}
	
	protected virtual void IntroNotPlaying()
	{
		if (m_ball != null)
			m_ball.DragEnabled = true;
	}

    // Callback called when user chose to continue a game by playing a video
    // This function is to be overridden in a subclass to execute actions specific to a game mode
    public virtual void Continue()
    {

    }

    // Callback called when user chose not to continue a game by playing a video
    // This function is to be overridden in a subclass to execute actions specific to a game mode
    public virtual void notContinue()
    {

    }
}
