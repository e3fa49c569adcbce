/*
 * Asks the player to rate the game. Start counts each showing and session in Configuration and
 * pops the panel in. Yes opens a web address, marks the game as rated and logs choice 1. No and
 * Escape log choice 0. Every path destroys the panel.
 */
using UnityEngine;

public class UIRate : MonoBehaviour {

	[SerializeField] 
	private MenuModes menuModes;
	
	[SerializeField]
	private Button m_yes;
	[SerializeField]
	private Button m_no;
	
	// Use this for initialization
	void Start () {
		m_yes.Click += YesClick;
		m_no.Click += NoClick;
		// Raised each time the panel starts, whether or not the player answers.
		Configuration.GetInstance().RateShowsCount++;
		Configuration.GetInstance().GameSessionCount++;
		iTween.ScaleFrom(gameObject,iTween.Hash("scale",new Vector3(0.05f,0.05f,0.05f),"time",1,"easetype",iTween.EaseType.easeOutElastic));
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			AlbeTix.IxviRo.IxviRo.GetInstance().SaveEvent("Rate", "rateChoice", "0", "0");
			GameObject.Destroy(this.gameObject);
		}
	}

	
	private void YesClick(Button button, Vector3 pointer) {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvedex.penalty");
		Configuration.GetInstance().Rated = true;
		AlbeTix.IxviRo.IxviRo.GetInstance().SaveEvent("Rate", "rateChoice", "1", "1");
		GameObject.Destroy(this.gameObject);
	}

	private void NoClick(Button button, Vector3 pointer) {
		AlbeTix.IxviRo.IxviRo.GetInstance().SaveEvent("Rate", "rateChoice", "0", "0");
		GameObject.Destroy(this.gameObject);
	}
}
