/// <summary>
/// Lazily created process-wide settings object. Mode and RateShowsCount live only in memory, while
/// TutorialComplete, GPGDisplayed, Rated and GameSessionCount are stored in PlayerPrefs as 0/1
/// flags or integers. Only TutorialComplete calls PlayerPrefs.Save itself.
/// </summary>
public class Configuration 
{
	private static Configuration s_instance= null;

	private ModeIds m_mode;	
	
	public bool TutorialComplete{
		get{			
			return System.Convert.ToBoolean(UnityEngine.PlayerPrefs.GetInt("tutorial",System.Convert.ToInt32(false)));
		}
		set{
			UnityEngine.PlayerPrefs.SetInt("tutorial",System.Convert.ToInt32(value));
			UnityEngine.PlayerPrefs.Save ();
		}
	}

	public bool GPGDisplayed {
		get{			
			bool alreadyDisplayedGPGAchievement =false;
			int alreadyDisplayedGPGAchievementInt = UnityEngine.PlayerPrefs.GetInt("GPG_displayed" ,0);
			if(alreadyDisplayedGPGAchievementInt == 1){
				alreadyDisplayedGPGAchievement = true;
			}
			return alreadyDisplayedGPGAchievement;
		}
		set{
			int displayInt = 0;
			if(value)
				displayInt = 1;
			UnityEngine.PlayerPrefs.SetInt("GPG_displayed",displayInt);
		}
	}
	
	/// <summary>
	/// Creates the instance without returning it; GetInstance calls this on first use.
	/// </summary>
	public static void Instance()
	{
		if (s_instance == null)
		{
			s_instance = new Configuration();
		}
	}
	
	public static Configuration GetInstance()
	{
		if (s_instance == null)
		{
			Instance();
		}
		
		return s_instance;
	}
	
	public ModeIds Mode
	{
		get
		{
			return m_mode;
		}
		set
		{
			m_mode = value;
		}
	}

	public bool Rated {
		get {
			return ((UnityEngine.PlayerPrefs.GetInt ("rated", 0) == 0) ? false : true);
		}
		set {
			UnityEngine.PlayerPrefs.SetInt ("rated", value ? 1 : 0);
		}
	}

	private int m_rateShowsCount = 0;
	public int RateShowsCount {
		get {
			return m_rateShowsCount;
		}
		set {
			m_rateShowsCount = value;
		}
	}

	public int GameSessionCount {
		get{
			return UnityEngine.PlayerPrefs.GetInt("gameSessionCount", 0);
		}
		set{
			UnityEngine.PlayerPrefs.SetInt ("gameSessionCount", value);
		}
	}

	public bool ShouldShowRate() {
		// True only when the game is not rated, the stored session count is nonzero and a multiple
		// of the remote "rateGameSessionCount" property (default 3), and no prompt was counted
		// this run. With the default, sessions 3, 6 and 9 qualify.
		return (!Rated && (GameSessionCount != 0) && ((GameSessionCount % AlbeTix.IxviRo.IxviRo.GetInstance().GetIntProperty ("rateGameSessionCount", 3)) == 0) && (RateShowsCount == 0));
	}

	private Configuration()
	{
		m_mode = ModeIds.Unknown;
		m_rateShowsCount = 0;
	}
}
