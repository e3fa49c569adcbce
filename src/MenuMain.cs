/*
 * Main menu controller. Start wires each button to its click handler, shows the coin stock, sets
 * the sound toggle from the global volume and runs GPGLogin once. It then registers this object as
 * a listener on the IxviRo singleton so the ad-close callbacks below reach it. OnDestroy removes
 * the listener and hides what ShowMainMenu showed through ShowGooglePlus. Play moves to the "Menu
 * Modes" scene through MenuHandler. Escape first leaves cross-promotion bubble mode and quits only
 * when that mode is not active.
 */
using UnityEngine;
using AlbeTix.IxviRo;
using AlbeTix.IxviRo.CrossPromotion;

public class MenuMain : MonoBehaviour, AlbeTix.IxviRo.IBXListener {

  public Button m_play;
  public Button m_scores;
  public ToggleButton m_sound;
  public Button m_rate;
  public Button m_more;
  public Button m_share;
  public TextMesh m_coins;
  public TextMesh m_loading;
  private bool _callbackFired = false;

  private void Start() {
    this.m_play.Click += this.PlayClick;
    this.m_scores.Click += this.ScoresClick;
    this.m_rate.Click += this.RateClick;
    this.m_more.Click += this.MoreClick;
    this.m_sound.Click += this.SoundClick;
    this.m_share.Click += this.ShareClick;

    if(Market.Store.GetInstance() != null) {
      Market.Currency c = Market.Store.GetInstance().FindCurrency("coin");
      if(c != null) {
        // "N0" formats with group separators and no decimals, so a stock of 12345 reads "12,345"
        // under an English culture. The label keeps its scene text when the store or the "coin"
        // currency is missing.
        this.m_coins.text = c.Stock.ToString("N0");
      }
    }

    // Scene BG sound
    if(AudioListener.volume == 0)
      m_sound.Toggle(1);
    else
      m_sound.Toggle(0);
    
    // GPGLogin runs only when the player is not yet authenticated and GPGDisplayed is still false.
    // Setting the flag afterwards stops later visits to this menu from prompting again while the
    // Configuration instance lives.
    if (Configuration.GetInstance() != null && !Configuration.GetInstance().GPGDisplayed && AlbeTix.IxviRo.IxviRo.GetInstance() != null && !(AlbeTix.IxviRo.IxviRo.GetInstance().IsGPGAuthenticated())) {
      AlbeTix.IxviRo.IxviRo.GetInstance().GPGLogin();
      Configuration.GetInstance().GPGDisplayed = true;//Disable on next calls.
    }

    AlbeTix.IxviRo.IxviRo.GetInstance().AddListener(this);
    // ShowMainMenu re-activates the rate button, so the show_rate check must come after it. With
    // show_rate at 0 the button ends hidden; with the default of 1 it stays visible.
    ShowMainMenu();
    if( AlbeTix.IxviRo.IxviRo.GetInstance().GetIntProperty("show_rate", 1) == 0)
      this.m_rate.gameObject.SetActive(false);
  }

  void OnDestroy()
  {
    if (AlbeTix.IxviRo.IxviRo.GetInstance() != null) {
      // Removing the listener here stops the IxviRo singleton from calling back into this menu
      // once it is destroyed.
      AlbeTix.IxviRo.IxviRo.GetInstance().RemoveListener(this);
      AlbeTix.IxviRo.IxviRo.GetInstance().HideGooglePlus();
    }
  }

  void ShowMainMenu() {
    this.m_play.gameObject.SetActive(true);
    this.m_coins.gameObject.SetActive(true);
    this.m_scores.gameObject.SetActive(true);
    this.m_more.gameObject.SetActive(true);
    this.m_rate.gameObject.SetActive(true);
    this.m_share.gameObject.SetActive(true);
    this.m_sound.gameObject.SetActive(true);
    // Every menu control is switched on and the loading label is switched off.
    this.m_loading.gameObject.SetActive(false);
    if (AlbeTix.IxviRo.IxviRo.GetInstance() != null)
      AlbeTix.IxviRo.IxviRo.GetInstance().ShowGooglePlus();
  }

  private void ShareClick(Button button, Vector3 pointer) {
    if (AlbeTix.IxviRo.IxviRo.GetInstance() != null)
      AlbeTix.IxviRo.IxviRo.GetInstance().OnShare("World Cup Penalty Shootout", "I'm playing World Cup Penalty Shootout. Check it out now!");
      
  }

  /// <summary>
  /// Flips the global volume between 0 and 1. Any nonzero level, such as 0.5, counts as on and
  /// becomes 0.
  /// </summary>
  private void SoundClick(ToggleButton toggle, Button button, Vector3 pointer) {
    if(AudioListener.volume > 0) {
      AudioListener.volume = 0;
    } else {
      AudioListener.volume = 1;
    }
  }

  private void MoreClick(Button button, Vector3 pointer) {
    AlbeTix.IxviRo.IxviRo.GetInstance().OnMoreGames();
  }

  private void LikeFacebookClick(Button button, Vector3 pointer) {
  }

  private void RateClick(Button button, Vector3 pointer) {
      Application.OpenURL(AlbeTix.IxviRo.IxviRo.GetInstance().GetStringProperty("market_url", "https://play.google.com/store/apps/details?id=com.example.penalty"));
  }

  private void ScoresClick(Button button, Vector3 pointer) {
    if (AlbeTix.IxviRo.IxviRo.GetInstance() != null)
      AlbeTix.IxviRo.IxviRo.GetInstance().GPGShowLeaderboards();
  }

  /// <summary>
  /// Escape is checked on key release, and QuitCrosspromotion gets the first chance to consume it.
  /// </summary>
  private void Update() {
    if(Input.GetKeyUp(KeyCode.Escape)) {
      if(!QuitCrosspromotion()) {
        Quit();
      } 
    }
  }
  /// <summary>
  /// Returns true only when it closed bubble mode, which tells Update the key press is used up.
  /// </summary>
  private bool QuitCrosspromotion()
  {
    bool result = false;
    if(CrossPromotionManager.GetInstance() != null 
      && CrossPromotionManager.GetInstance().isInBubbleMode)
    {
      CrossPromotionManager.GetInstance().ExitBubbleMode();
      result = true;
    }
    return result;
  }
  /// <summary>
  /// When the IxviRo instance exists, exit is handed to its OnExitGame. Application.Quit runs only
  /// when that instance is missing.
  /// </summary>
  private void Quit() {
    Debug.Log("Quit");
    if (AlbeTix.IxviRo.IxviRo.GetInstance() != null)
      AlbeTix.IxviRo.IxviRo.GetInstance().OnExitGame();
    else
    Application.Quit();
  }

  /// <summary>
  /// Quits only when aParam is true; false leaves the game running.
  /// </summary>
  private void OnExitApplication(bool aParam)
  {
    if(aParam)
      Application.Quit();
  }

  private void PlayClick(Button button, Vector3 pointer) {
    SceneModes();
  }

  private void SceneModes() {
    MenuHandler.GetInstance().LoadScene("Menu Modes");
  }

  public void onAdLoadClosed()
  {
  }

  public void onAdWinClosed()
  {
  }

  public void onAdLoseClosed()
  {
  }

  /// <summary>
  /// Closing the exit ad ends the application. The other listener callbacks here do nothing.
  /// </summary>
  public void onAdExitClosed()
  {
    Debug.Log("Application Quit");
    Application.Quit();
  }

  public void onAdRewardedClosed()
  {
  }

}
