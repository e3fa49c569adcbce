/*
 * Pause overlay. Start freezes the game by saving Time.timeScale, setting it to 0 and pausing
 * audio, and OnDestroy puts both back, so destroying this object is what resumes play. Resume,
 * Escape and Restart all destroy it. The overlay also offers rate, sound, a privacy policy link
 * and a consent-revoke popup. It calls ExitGame on the IxviRo singleton when it opens and
 * EnterGame when it is destroyed.
 */
using UnityEngine;

public class MenuPause : MonoBehaviour {

  public Button m_restart;
  public Button m_mainMenu;
  public Button m_resume;
  public Button m_soundOn;
  public Button m_soundOff;
  public ToggleButton m_sound;
  public Button m_rate;

  public Button m_privacy;
  public Button m_revoke;
  public GameObject popUp;
  public Button m_yes;
  public Button m_no;

  private bool showConsent = true;
	/// <summary>
	/// Holds the time scale in effect before the pause, which is restored on destroy. A game
	/// running at 0.5 returns to 0.5 rather than 1.
	/// </summary>
	protected float m_ts;

  private void Start() {
    this.m_ts = Time.timeScale;
    Time.timeScale = 0;
    AudioListener.pause = true;
    this.m_restart.Click += this.RestartClick;
    this.m_mainMenu.Click += this.MainMenuClick;
    this.m_resume.Click += this.ResumeClick;
    this.m_rate.Click += this.RateClick;
    this.m_sound.Click += this.SoundClick;
    this.m_privacy.Click += this.PrivacyClick;
    this.m_revoke.Click += this.RevokeClick;
    this.m_yes.Click += this.RevokeYes;
    this.m_no.Click += this.RevokeNo;

    // Scene BG sound
    if(AudioListener.volume == 0)
      m_sound.Toggle(1);
    else
      m_sound.Toggle(0);
    
    // The default of 1 keeps the rate button; only a show_rate value of 0 hides it.
    if( AlbeTix.IxviRo.IxviRo.GetInstance().GetIntProperty("show_rate", 1) == 0)
      this.m_rate.gameObject.SetActive(false);

    // showConsent holds whether consent was accepted. The privacy and revoke buttons are switched
    // on only in that case; otherwise they keep their scene state.
    showConsent = AlbeTix.IxviRo.IxviRo.GetInstance().isConsentAccepted();
    if (showConsent) {
      this.m_privacy.gameObject.SetActive(true);
      this.m_revoke.gameObject.SetActive(true);
    }

    AlbeTix.IxviRo.IxviRo.GetInstance().ExitGame();
  }

  private void Update() {
    if(Input.GetKeyUp(KeyCode.Escape)) {
      Destroy(this.gameObject);
    }
  }

  private void OnDestroy() {
    Time.timeScale = this.m_ts;
    AudioListener.pause = false;
    AlbeTix.IxviRo.IxviRo.GetInstance().EnterGame();

  }

  private void SoundClick(ToggleButton toggle, Button button, Vector3 pointer) {
    if(AudioListener.volume > 0) {
      AudioListener.volume = 0;
    } else {
      AudioListener.volume = 1;
    }
  }

    /// <summary>
    /// Saves consent as not accepted through the IxviRo singleton.
    /// </summary>
    private void RevokeYes(Button button, Vector3 pointer) {
        AlbeTix.IxviRo.IxviRo.GetInstance().saveConsentAccepted(false);
        Debug.Log("Do revoke");
    }

    private void RevokeNo(Button button, Vector3 pointer) {
        popUp.gameObject.SetActive(false);
    }

  private void RateClick(Button button, Vector3 pointer) {
      Application.OpenURL(AlbeTix.IxviRo.IxviRo.GetInstance().GetStringProperty("market_url", "https://play.google.com/store/apps/details?id=com.example.penalty"));
  }

    /// <summary>
    /// Opens the confirmation popup, which RevokeYes and RevokeNo answer.
    /// </summary>
    private void RevokeClick(Button button, Vector3 pointer) {
        popUp.gameObject.SetActive(true);
    }
    
    private void PrivacyClick(Button button, Vector3 pointer) {
        Application.OpenURL(AlbeTix.IxviRo.IxviRo.GetInstance().GetStringProperty("url_privacy_policy", "https://privacy.example/privacy-policy/"));
    }

  private void FacebookLikeClick(Button button, Vector3 pointer) {
  }

  private void SoundOnClick(Button button, Vector3 pointer) {
      AudioListener.volume = 0;
  }

  private void SoundOffClick(Button button, Vector3 pointer) {
      AudioListener.volume = 1;
  }

  private void ResumeClick(Button button, Vector3 pointer) {
    Destroy(this.gameObject);
  }

  private void MainMenuClick(Button button, Vector3 pointer) {
    SceneMainMenu();
  }

  /// <summary>
  /// Reloads the current level. Destroying the overlay runs OnDestroy, which restores the saved
  /// time scale and unpauses audio.
  /// </summary>
  private void RestartClick(Button button, Vector3 pointer) {
    // Restart
    Application.LoadLevel(Application.loadedLevel);
    Destroy(this.gameObject);
  }

  private void SceneMainMenu() {
    Application.LoadLevel("Menu Main");
  }
}
