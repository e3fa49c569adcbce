/*
 * Game-over screen. It wires its buttons, shows the coin currency's Stock minus DeltaStock with a
 * plus sign, registers with IxviRo as a listener and then reports the exit and the loss. Closing
 * the lose ad reveals the leaderboard, restart and menu buttons. The listener is removed when the
 * object is destroyed.
 */
using UnityEngine;

public class MenuGameOver : MonoBehaviour, AlbeTix.IxviRo.IBXListener {
	
	public GUIText m_score;
	public GUIText m_highScore;
	
	public Button m_restart;
	public Button m_menu;
	
	public Button m_share;
	public Button m_leaderboard;

	public GUIText m_coins;
	
	
	void Start()
	{
		m_restart.Click += RestartClick;
		m_menu.Click += MenuClick;
		m_share.Click += FBShareClick;
		m_leaderboard.Click += LeaderboardClick;

		if (Market.Store.GetInstance() != null)
		{
			Market.Currency currency = Market.Store.GetInstance().FindCurrency("coin");
			// "N0" means no decimals with culture-dependent group separators, e.g. 1234 shows as
			// "+1,234" in an English culture.
			m_coins.text = "+"+(currency.Stock-currency.DeltaStock).ToString("N0");
		}
		
		AlbeTix.IxviRo.IxviRo.GetInstance().AddListener(this);
		AlbeTix.IxviRo.IxviRo.GetInstance().ExitGame();
		// The listener is added before ExitGame and OnLose, so callbacks fired from these calls
		// can reach onAdLoseClosed.
		AlbeTix.IxviRo.IxviRo.GetInstance().OnLose();
	}
	
	void LeaderboardClick(Button button, Vector3 pointer)
	{	
		if (AlbeTix.IxviRo.IxviRo.GetInstance() != null) {
			AlbeTix.IxviRo.IxviRo.GetInstance().GPGShowLeaderboards();		
		}
	}
	
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape leaves directly, without saving the store or recording menu history.
			Application.LoadLevel("Menu Modes");			
		}
	}
	
	void FBShareClick(Button button, Vector3 pointer)
	{
		
	}
	
	void MenuClick(Button button, Vector3 pointer)
	{
		Market.Store.GetInstance().Save();
		SceneMainMenu();
	}
	
	void RestartClick(Button button, Vector3 pointer)
	{
		// Saves the store, then reloads the current level by its index.
		Market.Store.GetInstance().Save();		
		Application.LoadLevel(Application.loadedLevel);
	}

	public void DisplayScore(int score)
	{
		m_score.text = score.ToString();
	}
	
	public void DisplayHighScore(int score)
	{
		m_highScore.text = score.ToString();
	}

	public void DisplayReward(int reward)
	{
		m_coins.text = "+"+reward.ToString();
	}
	
	void SceneMainMenu()
	{
		// Going through MenuHandler records "Menu Main" in the back history.
		MenuHandler.GetInstance().LoadScene("Menu Main");
	}

	void OnDestroy(){
		AlbeTix.IxviRo.IxviRo.GetInstance().RemoveListener(this);
	}

	public void onAdLoadClosed(){
		
	}

	public void onAdWinClosed(){

	}

	public void onAdLoseClosed(){
		m_leaderboard.gameObject.SetActive(true);
		m_restart.gameObject.SetActive(true);
		m_menu.gameObject.SetActive(true);
	}

	public void onAdExitClosed(){
		
	}

	public void onAdRewardedClosed(){
		
	}
}
