/*
 * Shows time, score, high score, target and ball count in GUIText fields, and opens a pause menu
 * from the pause button or the Escape key. DisplayTime also drives a looping clock sound for the
 * last ten seconds. Each frame, touches are routed to pointer handlers by their phase.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class HUD : MonoBehaviour {

	public AudioClip m_clock;

	public GUIText m_time;
	public GUIText m_score;
	public GUIText m_highScore;
	public GUIText m_target;
	public GUIText m_ball;

	public Button m_pause;
	public MenuPause m_pauseGUI;

	[SerializeField] GameObject m_continueUIPRFB;
	GameObject m_continueUInstance;
	
	void Start()
	{
		if (m_pause != null)
		{
			m_pause.Click += PauseClick;
		}
	}

	void PauseClick(Button button, Vector3 pointer)
	{
		if(m_pauseGUI != null)
		{
			MenuPause pause = FindObjectOfType<MenuPause>();
			// A new menu is only created when no MenuPause exists, so repeated clicks do not stack
			// menus.
			if(pause == null) Instantiate(m_pauseGUI);
		}
	}
	
	void Update()
	{
		if ( Input.GetKeyUp(KeyCode.Escape) )
		{
			if (m_pauseGUI != null)
			{
				MenuPause pause = FindObjectOfType<MenuPause>();
				// Escape also does nothing while a UIContinue screen is present.
				if(pause == null && FindObjectOfType<UIContinue>()==null)
				{
					Instantiate(m_pauseGUI);
				}
			}
		}
		
		foreach( Touch touch in Input.touches )
		{
			if ( touch.phase == TouchPhase.Began )
			{
				OnPointerDown( new Vector3(touch.position.x,touch.position.y,0) );
			}
			
			if ( touch.phase == TouchPhase.Ended )
			{
				OnPointerUp( new Vector3(touch.position.x,touch.position.y,0) );
			}
			
			if ( touch.phase == TouchPhase.Moved )
			{
				OnPointerMove( new Vector3(touch.position.x,touch.position.y,0) );
			}
		}
	}
	
	void OnPointerUp(Vector3 position)
	{
		
	}
	void OnPointerDown(Vector3 position)
	{
		
	}
	void OnPointerMove(Vector3 position)
	{
		
	}

	public void DisplayTime(float seconds)
	{
		// Adding the seconds to midnight lets "mm:ss" format them, e.g. 75.4 gives "01:15".
		// Fractions are dropped, and whole hours do not show.
		System.DateTime time = System.DateTime.Today.Add(System.TimeSpan.FromSeconds(seconds));
		
		m_time.text = time.ToString("mm:ss");
		
		// From 10 seconds down, a looping clock starts if nothing is playing, e.g. it starts at 8
		// and keeps running at 7. At 0 or below, it stops only if the clock is the current clip.
		// Above 10, a playing clock is stopped.
		if ( seconds <= 10 )
		{
			if ( seconds <= 0 )
			{
				if( audio.clip == m_clock )
				{
					audio.Stop();
				}
			}
			else if ( !audio.isPlaying )
			{
				audio.clip = m_clock;
				audio.loop = true;
                audio.Play();
			}
		}
		else if( audio.isPlaying && audio.clip == m_clock )
		{
			audio.Stop();
		}
	}

	public void DisplayScore(int score)
	{
		m_score.text = score.ToString();
	}
	
	public void DisplayHighScore(int score)
	{
		m_highScore.text = score.ToString();
	}

	public void DisplayTarget(int target)
	{
		m_target.text = target.ToString();
	}

	public void DisplayBall(int ball)
	{
		m_ball.text = ball.ToString();
	}

	public void SetPauseButtonEnabled(bool enabled)
	{
		m_pause.gameObject.SetActive(enabled);
	}
}
