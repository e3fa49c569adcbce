/*
 * Team and powerup setup before a match. Start sets each powerup toggle from the store: 0 when
 * equipped, 1 when bought but not equipped, and 2 when not bought, which also disables the
 * component. Clicking a toggle equips or unequips the powerup through Market.Store and sets the
 * toggle from the result. Play stores the two selected teams as Store.Team and Store.Oponent,
 * destroys the background music object and loads "Menu Loading", but only when both teams are
 * bought.
 */
using UnityEngine;

public class MenuTeams : MonoBehaviour {

  public Button m_back;
  public Button m_play;
  public Button m_store;

  public ToggleButton m_curve;
  public ToggleButton m_power;
  public ToggleButton m_points;

  public TeamDisplay m_team;
  public TeamDisplay m_oponent;

  public PromptTeamsInvalid m_teamsInvalid;

  private void Start() {
    m_back.Click += BackClick;
    m_play.Click += PlayClick;
    m_store.Click += StoreClick;
    m_power.Click += this.PowerClick;
    m_points.Click += this.PointsClick;
    m_curve.Click += this.CurveClick;
    // Toggles do not flip themselves on click; the handlers set the state only after the store
    // reports the outcome.
    m_power.ClickToggleEnabled = false;
    m_points.ClickToggleEnabled = false;
    m_curve.ClickToggleEnabled = false;

    // Set toggle flags
    Market.PowerupTicket power = Market.Store.GetInstance().FindPowerup(PowerupIds.Power);
    if(power != null) {
      if(power.IsBought()) {
        if (Market.Store.GetInstance().IsEquipped(power)) m_power.Toggle(0);
        else m_power.Toggle(1);
      } else {
        // A powerup that is not bought gets state 2 and a disabled component. A missing ticket
        // leaves the toggle untouched.
        m_power.Toggle(2);
        this.m_power.enabled = false;
      }
    }
    Market.PowerupTicket curve = Market.Store.GetInstance().FindPowerup(PowerupIds.Curve);
    if(curve != null) {
      if(curve.IsBought()) {
        if (Market.Store.GetInstance().IsEquipped(curve)) m_curve.Toggle(0);
        else m_curve.Toggle(1);
      } else {
        m_curve.Toggle(2);
        this.m_curve.enabled = false;
      }
    }
    Market.PowerupTicket points = Market.Store.GetInstance().FindPowerup(PowerupIds.Points);
    if(points != null) {
      if(points.IsBought()) {
        if (Market.Store.GetInstance().IsEquipped(points)) m_points.Toggle(0);
        else m_points.Toggle(1);
      } else {
        m_points.Toggle(2);
        this.m_points.enabled = false;
      }
    }
  }

  private void Update() {
    if(Input.GetKeyUp(KeyCode.Escape)) {
      Application.LoadLevel("Menu Modes");
    }
  }

  private void StoreClick(Button button, Vector3 pointer) {
    SceneStore();
  }

  private void PowerClick(ToggleButton toggle, Button button, Vector3 pointer) {
    // Set flags and equip powerup
    Market.PowerupTicket ticket = Market.Store.GetInstance().FindPowerup(PowerupIds.Power);
    if(ticket != null) {
      // If the powerup is equipped, it is unequipped and the toggle shows 1; when Unequip returns
      // false, the toggle keeps its state. If it is not equipped, the toggle shows 0 when Equip
      // succeeds and 1 when it fails.
      if(Market.Store.GetInstance().IsEquipped(ticket)) {
        if(Market.Store.GetInstance().Unequip(ticket)) {
          toggle.Toggle(1);
        }
      } else {
        if(Market.Store.GetInstance().Equip(ticket)) {
          toggle.Toggle(0);
        } else toggle.Toggle(1);
      }
    }
  }

  private void PointsClick(ToggleButton toggle, Button button, Vector3 pointer) {
    // Set flags and equip powerup
    Market.PowerupTicket ticket = Market.Store.GetInstance().FindPowerup(PowerupIds.Points);
    if(ticket != null) {
      // Follows the same equip and unequip rules as PowerClick, for the Points powerup.
      if(Market.Store.GetInstance().IsEquipped(ticket)) {
        if(Market.Store.GetInstance().Unequip(ticket)) {
          toggle.Toggle(1);
        }
      } else {
        if(Market.Store.GetInstance().Equip(ticket)) {
          toggle.Toggle(0);
        } else toggle.Toggle(1);
      }
    }
  }

  private void CurveClick(ToggleButton toggle, Button button, Vector3 pointer) {
    // Set flags and equip powerup
    Market.PowerupTicket ticket = Market.Store.GetInstance().FindPowerup(PowerupIds.Curve);
    if(ticket != null) {
      // Follows the same rules again, for Curve.
      if(Market.Store.GetInstance().IsEquipped(ticket)) {
        if(Market.Store.GetInstance().Unequip(ticket)) {
          toggle.Toggle(1);
        }
      } else {
        if(Market.Store.GetInstance().Equip(ticket)) {
          toggle.Toggle(0);
        } else toggle.Toggle(1);
      }
    }
  }

  private void BackClick(Button button, Vector3 pointer) {
    SceneModes();
  }

  private void SceneModes() {
    Application.LoadLevel("Menu Modes");
  }

  private void SceneStore() {
    MenuHandler.GetInstance().LoadScene("Menu Store");
  }

  private void PlayClick(Button button, Vector3 pointer) {
    // Both selected teams must be bought. Their tickets then become the store's Team and Oponent
    // for the match.
    if(ValidTeams()) {
      // Set selected teams from bought teams
      Market.Store.GetInstance().Team = Market.Store.GetInstance().FindTeam(m_team.TeamSelected);
      Market.Store.GetInstance().Oponent = Market.Store.GetInstance().FindTeam(m_oponent.TeamSelected);
      // Destroy music
      if(MusicBackground.GetInstance() != null)
        Destroy(MusicBackground.GetInstance().gameObject);
      Application.LoadLevel("Menu Loading");
    } else if(FindObjectOfType<PromptTeamsInvalid>() == null) {
      Instantiate(m_teamsInvalid);
    }
  }

  /// <summary>
  /// True only when both displays exist and both selected ids resolve to bought tickets. A missing
  /// display, an unknown team or an unbought team gives false.
  /// </summary>
  private bool ValidTeams() {
    bool result = false;
    if(m_team != null && m_oponent != null) {
      Market.TeamTicket teamSelected = Market.Store.GetInstance().FindTeam(m_team.TeamSelected);
      Market.TeamTicket oponentSelected = Market.Store.GetInstance().FindTeam(m_oponent.TeamSelected);
      if(teamSelected != null && oponentSelected != null && teamSelected.IsBought() && oponentSelected.IsBought()) {
        result = true;
      }
    }
    return result;
  }
}
