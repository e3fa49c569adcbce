/*
 * Scroll list of powerups built on ScrollContainer. The selected index maps into m_powerups, and
 * each displayed entry shows its name, its price and a buy toggle set to 1 when bought and 0 when
 * not.
 */
using UnityEngine;

public class PowerupScroll : ScrollContainer {

  [SerializeField]
  private PowerupIds[] m_powerups;

  [SerializeField]
  private GUIText m_name;

  [SerializeField]
  private GUIText m_price;

  [SerializeField]
  private ToggleButton m_buy;

  public PowerupIds SelectedPowerup {
    get { return m_powerups[SelectedIndex]; }
  }

  protected override void ContainerStart() {
    base.ContainerStart();
    m_buy.ClickToggleEnabled = false;
  }

  protected override void DisplayObject(int index) {
    base.DisplayObject(index);
    Market.PowerupTicket p = Market.Store.GetInstance().FindPowerup(m_powerups[index]);
    if(p.IsBought()) m_buy.Toggle(1); else m_buy.Toggle(0);
    m_name.text = p.Name;
    m_price.text = p.Price.ToString("N0");
  }
}
