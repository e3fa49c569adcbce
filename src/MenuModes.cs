/*
 * Mode selection menu. Each mode button writes a ModeIds value into the shared Configuration
 * singleton before loading "Menu Teams" through MenuHandler, so later scenes can read the chosen
 * mode. The tutorial sets the mode to Unknown and loads its own scene. Back and Escape return to
 * "Menu Main".
 */
using UnityEngine;

public class MenuModes : MonoBehaviour {

  public Button m_wall;
  public Button m_target;
  public Button m_timeAttack;
  public Button m_back;
  public Button m_tutorial;
  public Button m_shootout;

  [SerializeField]
  private GameObject m_rateUIPRFB;
  private GameObject m_rateUInstance;

  private void Start() {
    this.m_wall.Click += this.WallClick;
    this.m_target.Click += this.TargetClick;
    this.m_timeAttack.Click += this.TimeAttackClick;
    this.m_back.Click += this.BackClick;
    this.m_tutorial.Click += this.TutorialClick;
    this.m_shootout.Click += this.ShootoutClick;


    // When Configuration asks for it, the rate prompt prefab is spawned, and its instance is kept
    // so Update can tell whether it is still open.
    if(Configuration.GetInstance().ShouldShowRate())
    {
      this.m_rateUInstance = (GameObject)Instantiate(m_rateUIPRFB);
    }
    
  }

  private void ShootoutClick(Button button, Vector3 pointer) {
    Configuration.GetInstance().Mode = ModeIds.Shootout;
    SceneTeams();
  }

  private void TutorialClick(Button button, Vector3 pointer) {
    Configuration.GetInstance().Mode = ModeIds.Unknown;
    Application.LoadLevel("Tutorial");
  }

  private void BackClick(Button button, Vector3 pointer) {
    SceneMainMenu();
  }

  private void Update() {
    // Escape is ignored while the rate prompt exists. Once that object is destroyed, Unity
    // compares it equal to null and Escape returns to the main menu again.
    if(this.m_rateUInstance == null)
    {
      if(Input.GetKeyUp(KeyCode.Escape)) {
        SceneMainMenu();
      }
    }
  }

  private void WallClick(Button button, Vector3 pointer) {
    Configuration.GetInstance().Mode = ModeIds.Wall;
    SceneTeams();
  }

  private void TargetClick(Button button, Vector3 pointer) {
    Configuration.GetInstance().Mode = ModeIds.Target;
    SceneTeams();
  }

  private void TimeAttackClick(Button button, Vector3 pointer) {
    Configuration.GetInstance().Mode = ModeIds.TimeAttack;
    SceneTeams();
  }

  private void SceneMainMenu() {
    Application.LoadLevel("Menu Main");
  }

  private void SceneTeams() {
      MenuHandler.GetInstance().LoadScene("Menu Teams");
  }
}
