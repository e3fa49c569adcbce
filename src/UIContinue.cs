/*
 * Runs the offer to continue a game by watching a rewarded ad. While the prompt exists, the ball
 * is hidden every frame and the pause button is off. Continue shows the ad; when the listener
 * reports the rewarded ad closed, the ball returns and Game.Continue resumes play. Skip and Escape
 * restore the pause button and call notContinue instead. Every path destroys the prompt, and
 * OnDestroy removes the listener.
 */
using UnityEngine;
using System.Collections;

using AlbeTix.IxviRo;


public class UIContinue : MonoBehaviour, IBXListener {
	
	[SerializeField]
	private Button m_continue;
	[SerializeField]
	private Button m_skip;
	
	private DraggingPhysics m_ball;

	// Use this for initialization
	void Start () {
		IxviRo.GetInstance().AddListener(this);
		
		m_continue.Click += ContinueClick;
		m_skip.Click += SkipClick;
		
		SetBallEnabled(false);
		HUD hud = HUD.FindObjectOfType<HUD>();
		hud.SetPauseButtonEnabled(false);
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{			
			HUD hud = HUD.FindObjectOfType<HUD>();
			hud.SetPauseButtonEnabled(true);
			GameObject.Destroy(this.gameObject);
			Game.FindObjectOfType<Game>().notContinue();
		}
		
		// Applied every frame so the ball stays hidden while the prompt is open. Destroy only
		// takes effect at the end of the frame, so this still runs after Escape.
		SetBallEnabled(false);
	}
	
	private void ContinueClick(Button button, Vector3 pointer) {
		IxviRo.GetInstance().ShowRewardedAd();
	}

	private void SkipClick(Button button, Vector3 pointer) {
		HUD hud = HUD.FindObjectOfType<HUD>();
		hud.SetPauseButtonEnabled(true);
		Game.FindObjectOfType<Game>().notContinue();
		GameObject.Destroy(this.gameObject);
	}
	
 	/// <summary>
 	/// Required by IBXListener; these ad closes need no action here.
 	/// </summary>
 	public void onAdLoadClosed ()
	{
	}
	
	public void onAdWinClosed ()
	{
	}
	
	public void onAdLoseClosed ()
	{
	}
	
	public void onAdExitClosed ()
	{		
	}

	public void onAdRewardedClosed ()
	{
		SetBallEnabled(true);
		HUD hud = HUD.FindObjectOfType<HUD>();
		hud.SetPauseButtonEnabled(true);
		Game.FindObjectOfType<Game>().Continue();
		GameObject.Destroy(this.gameObject);
	}
	
	void OnDestroy()
	{
		IxviRo.GetInstance().RemoveListener(this);
	}

	private IEnumerator SetBallEnabledAsync(bool enabled) {
		// A zero-second wait still resumes on a later frame, so the ball change is deferred.
		yield return new WaitForSeconds(0);
		SetBallEnabled(enabled);	
	}
	
	private void SetBallEnabled(bool enabled) {
		
		// Keeps the last non-null ball, so it can still be enabled again after Game stops
		// reporting one.
		DraggingPhysics ball = Game.FindObjectOfType<Game>().ball;
		if(ball != null) {
			m_ball = ball;
		}
		if(m_ball != null) {
			m_ball.gameObject.SetActive(enabled);
		}
	}
	
}
