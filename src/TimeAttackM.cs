/*
 * Runs a timed mode. The countdown shrinks each frame after the intro, and goals and target hits
 * add score and time. At zero, either a rewarded-ad continue prompt appears or the game ends.
 * After expiry the time is set to -1, which stops counting and, while timing is off, keeps ball
 * dragging disabled. The high score is kept in player preferences.
 */
using UnityEngine;
using AlbeTix.IxviRo;
using Market;

public class TimeAttackM : TargetMBehaviour {

	[SerializeField]
	private GameObject m_continueUIPRFB;
	private GameObject m_continueUInstance;

	public float m_timeLeft = 0;
	public float m_timePerGoal = 0;
	public int m_scorePerGoal = 0;
	public GameObject m_results = null;
	public GameObject m_goalAnimation = null;
	public GameObject m_missAnimation = null;
	public GameObject m_greatAnimation = null;

	protected bool m_timeEnabled = false;

	public bool TimeEnabled
	{
		get
		{
			return m_timeEnabled;
		}
		set
		{
			m_timeEnabled = value;
		}
	}

	protected override void GameStart ()
	{
		base.GameStart ();

		m_timeEnabled = true;
		// Goes through the overridden SetHighScore, so the loaded value is also written back under
		// the same key.
		SetHighScore (PlayerPrefs.GetInt("hs ta", 0));
		SetTime (m_timeLeft);
	}

	protected override void GameUpdate ()
	{
		base.GameUpdate ();
		if (m_timeEnabled)
		{
			// Counting pauses during the intro. The previous-value check makes the expiry branch
			// run only on the frame that crosses zero, e.g. 0.01 left minus 0.02 frame time.
			if (!IsIntroPlaying () && (m_timeLeft > 0.0f))
			{
				float previousTimeLeft = m_timeLeft;
				SetTime (m_timeLeft - Time.deltaTime);
				if ((m_timeLeft <= 0.0f) && (previousTimeLeft > 0.0f))
				{
					if (IxviRo.GetInstance ().IsRewardedAdAvailableToShow ())
					{
						m_continueUInstance = (GameObject)Instantiate(m_continueUIPRFB);
						TimeEnabled = false;
						// -1 marks the countdown as spent; SetTime skips the HUD for non-positive
						// values, and the else branch below then keeps the ball from being
						// dragged.
						SetTime (-1.0f);
					}
					else {
						GameOver ();
						SetTime (-1.0f);
					}
				}
			}
		}
		else
		{
			if ((m_timeLeft <= -1.0f) && (m_ball != null))
			{
				m_ball.DragEnabled = false;
			}	
		}
	}
	
	protected override void TargetCollisionEnter_Once (TargetBonus bonus, Collider other)
	{
		base.TargetCollisionEnter_Once (bonus, other);
		
		// Score per target scales by the bonus multiplier, e.g. 100 points times 1.5 adds 150,
		// with fractions truncated.
		float modified = (float)m_scorePerGoal * bonus.multiplierScore;
		AddScore( ((int)modified) );
		AddTime (m_timePerGoal * bonus.multiplierTime);
		
		if (m_greatAnimation != null && m_targetHits.Count == 1) Instantiate (m_greatAnimation);
	}
	
	protected override void Goal ()
	{
		base.Goal ();
		
		if (TimeEnabled) AddTime (m_timePerGoal);
		AddScore (m_scorePerGoal);

		if (m_goalAnimation != null && !WasTargetHit())
			Instantiate (m_goalAnimation);
	}

	protected override void GameOver ()
	{
		TimeEnabled = false;
		if (Store.GetInstance () != null)
		{
			Currency coin = Store.GetInstance ().FindCurrency ("coin");
			if (coin != null)
			{
				// One coin per 100 points, rounded down: 250 points give 2.
				Store.GetInstance().Give(coin, Mathf.Floor(Score * 0.01f));
			}
		}
		//Report score to GPG
		if (Score > 0 && IxviRo.GetInstance () != null && IxviRo.GetInstance ().IsGPGAuthenticated ())
		{
			// LB
			IxviRo.GetInstance ().GPGReportScore (Score, "LEADERBOARD_ID_TIME_ATTACK");
		}
		base.GameOver ();
		
		ShowResults ();

	}

	protected virtual void ShowResults()
	{
		if (m_results != null)
		{
			GameObject obj = (GameObject)Instantiate (m_results);
			MenuGameOver gameOverMenu = obj.GetComponent<MenuGameOver> ();
			gameOverMenu.DisplayHighScore (HighScore);
			gameOverMenu.DisplayScore (Score);
            if (m_hud != null)
                m_hud.gameObject.SetActive(false);
        }
	}
	
	protected virtual void SetTime(float time)
	{
		m_timeLeft = time;
		if (m_hud != null && m_timeLeft > 0)
			m_hud.DisplayTime(m_timeLeft);
	}

	protected virtual void AddTime (float time)
	{
		SetTime (m_timeLeft + time);
	}
	
	protected override void SetHighScore (int score)
	{
		base.SetHighScore (score);
		
		PlayerPrefs.SetInt ("hs ta", m_highScore);
	}

    public override void Continue()
    {
        base.Continue();
        // Grants a fixed 30 seconds, so the previous-time check can detect expiry again.
        SetTime(30.0f);
        TimeEnabled = true;
    }

    public override void notContinue()
    {
        base.notContinue();
        GameOver();
    }
}
