/*
 * Runs a limited-balls mode. Each missed kick changes the ball count by m_ballsPerGoalMissed, and
 * goals and target hits add score. When the count reaches zero, either a rewarded-ad continue
 * prompt appears or the game ends. Kick spawning and destruction stop once the count drops below
 * zero. The high score is kept in player preferences under its own key.
 */
using UnityEngine;
using AlbeTix.IxviRo;
using Market;

public class WallM : TargetMBehaviour {

	[SerializeField]
	private GameObject m_continueUIPRFB;
	private GameObject m_continueUInstance;

	public int m_ballsLeft = 0;
	public int m_scorePerGoal = 0;
	public int m_ballsPerGoal = 0;
	public int m_ballsPerGoalMissed = -1;
	public GameObject m_results = null;
	public GameObject m_goalAnimation = null;
	public GameObject m_missAnimation = null;
	public GameObject m_greatAnimation = null;

	public int BallsLeft
	{
		get
		{
			return m_ballsLeft;
		}
		set
		{
			SetBalls( value );
		}
	}
	
	protected override void GameStart ()
	{
		base.GameStart ();
		if (m_hud != null)
			m_hud.DisplayBall (m_ballsLeft);
		SetHighScore (PlayerPrefs.GetInt ("hs wall", 0));
	}

	protected override void GameUpdate ()
	{
		base.GameUpdate ();
	}

	protected override void DestroyKick ()
	{
		// Only a count below zero blocks cleanup here; at zero the kick is still replaced while
		// respawn stays enabled, as it does while the continue prompt is shown.
		if (BallsLeft > -1)
			base.DestroyKick ();
	}

	protected override void SpawnKick ()
	{
		if (BallsLeft > -1)
			base.SpawnKick ();
	}

	protected override void Goal ()
	{
		base.Goal ();

		AddScore (m_scorePerGoal);

		if (m_goalAnimation != null && !WasTargetHit())
			Instantiate (m_goalAnimation);
	}

	protected override void GoalMissed ()
	{
		base.GoalMissed ();
		
		// With the default -1, a miss at 1 ball leaves 0, which triggers the checks below; a
		// positive setting would add balls instead.
		SetBalls (BallsLeft + m_ballsPerGoalMissed);
		
		if (m_ballsLeft <= 0)
		{
			if (IxviRo.GetInstance().IsRewardedAdAvailableToShow())
			{
				m_continueUInstance = (GameObject)Instantiate(m_continueUIPRFB);
			}
			else {
				GameOver ();
			}
		}
	}

	protected override void TargetCollisionEnter_Once (TargetBonus bonus, Collider other)
	{
		base.TargetCollisionEnter_Once (bonus, other);

		float modified = (float)m_scorePerGoal * bonus.multiplierScore;
		AddScore( ((int)modified) );

		if (m_greatAnimation != null && m_targetHits.Count == 1) Instantiate (m_greatAnimation);
	}

	protected override void GameOver ()
	{
		// Unlike the timed mode, the base call runs first, disabling respawn and ball dragging
		// before payout and results.
		base.GameOver ();
		if (Store.GetInstance () != null)
		{
			Currency coin = Store.GetInstance ().FindCurrency ("coin");
			if (coin != null)
			{
				// One coin per 50 points, rounded down: 120 points give 2.
				Store.GetInstance().Give(coin, Mathf.Floor(Score * 0.02f));
			}
		}
		// Report to GPG
		if (Score > 0 && IxviRo.GetInstance () != null && IxviRo.GetInstance ().IsGPGAuthenticated ())
		{
			// LB
			IxviRo.GetInstance ().GPGReportScore (Score, "LEADERBOARD_ID_WALL");
		}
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

	protected override void SetHighScore (int score)
	{
		base.SetHighScore (score);
		
		PlayerPrefs.SetInt ("hs wall", m_highScore);
	}

	protected virtual void SetBalls(int balls)
	{
		m_ballsLeft = balls;
		
		if (m_hud != null)
			m_hud.DisplayBall (m_ballsLeft);
	}

    public override void Continue()
    {
        base.Continue();
        // Continuing restores a fixed 10 balls.
        SetBalls(10);
        if (m_hud != null)
            m_hud.DisplayBall(m_ballsLeft);
    }

    public override void notContinue()
    {
        base.notContinue();
        GameOver();
    }
}
