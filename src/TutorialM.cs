/*
 * Tutorial mode: a goal shows a prompt after one second and, after five, marks the tutorial
 * complete and loads the menu scene; misses respawn the kick.
 */
using UnityEngine;
using Market;

public class TutorialM : Game {

	public GameObject m_goalAnimation;
	public GameObject m_missAnimation;
	public Prompt m_win;

	protected override void GameStart ()
	{
		base.GameStart ();
	}

	protected override void Goal ()
	{
		base.Goal ();
		
		Invoke ("PopPrompt", 1f);
		Invoke ("LoadGame", 5f);
		
		if (m_goalAnimation != null)
			Instantiate (m_goalAnimation);
	}

	protected void LoadGame()
	{
		Configuration.GetInstance ().TutorialComplete = true;
		Application.LoadLevel ("Menu Loading");
	}

	public override void RestartKick ()
	{
		// After a goal the base restart, which would clear WasGoal and respawn, is skipped.
		if (!WasGoal)
			base.RestartKick ();
	}

	protected override void SpawnKick ()
	{
		base.SpawnKick ();
		
		TutorialPhase phase = FindObjectOfType<TutorialPhase> ();
		if (phase != null)
		{
			phase.KickStart ();
		}
	}
	
	protected virtual void PopPrompt()
	{
		if (m_win != null)
		{
			Instantiate (m_win);
		}
	}
}
