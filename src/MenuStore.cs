/*
 * Store screen. Update polls the Market.Store singleton every frame, sets the selected-powerup,
 * selected-team, unlock-all and remove-ads toggles to 1 when bought and 0 otherwise, and refreshes
 * the coin label. Each buy click builds a transaction, attaches Success and Fail handlers and
 * passes it to Store.Buy. The transaction is a TransactionVirtual paid in the "coin" currency, a
 * TransactionIAP, a TransactionRemoveAds, or a TransactionIAPPack of gifts. Success handlers spawn
 * a PromptBuy naming the ticket, and any failure spawns the fail prompt. Back and Escape go to the
 * previous scene through MenuHandler.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuStore : MonoBehaviour {

  public Button m_back;
  public Button m_unlockAllEnabled;
  public Button m_removeAdsEnabled;
  public ToggleButton m_unlockAll;
  public ToggleButton m_removeAds;
  public ToggleButton m_teamBuy;
  public ToggleButton m_powerupBuy;
  public Button m_teamBuyEnabled;
  public Button m_powerupBuyEnabled;
  public Button m_teamBuyVirtual;
  public Button m_powerupBuyVirtual;
  public TeamScroll m_teams;
  public PowerupScroll m_powerups;
  public PromptBuy m_promptBuy;
  public PromptBuy m_promptBuyFail;
  public PromptTeam m_promptTeam;
  public GUIText m_coins;
  public GameObject m_praIndicator;

  private void Start() {
    this.m_back.Click += this.BackClick;
    this.m_teamBuyEnabled.Click += this.TeamBuyClick;
    this.m_powerupBuyEnabled.Click += this.PowerupBuyClick;
    this.m_unlockAllEnabled.Click += this.UnlockAllClick;
    this.m_removeAdsEnabled.Click += this.RemoveAdsClick;
    this.m_teamBuyVirtual.Click += this.TeamBuyVirtualClick;
    this.m_powerupBuyVirtual.Click += this.PowerupBuyVirtual;
    // With click toggling off, these two toggles change only when Update reflects the store's
    // bought state.
    this.m_unlockAll.ClickToggleEnabled = false;
    this.m_removeAds.ClickToggleEnabled = false;
  }

  private void RestoreTransactionsClick(Button button, Vector3 pointer) {
    Market.Store.GetInstance().RestoreTransactions();
  }

  private void PowerupBuyVirtual(Button button, Vector3 pointer) {
    Market.PowerupTicket t = Market.Store.GetInstance().FindPowerup(m_powerups.SelectedPowerup);
    Market.Currency c = Market.Store.GetInstance().FindCurrency("coin");
    // The ticket's own price is charged in the coin currency.
    Market.TransactionVirtual trans = new Market.TransactionVirtual(t.Price, 1, t, c);
    trans.Success += this.PowerupBuySuccess;
    trans.Fail += this.BuyFail;
    Market.Store.GetInstance().Buy(trans);
  }

  private void TeamBuyVirtualClick(Button button, Vector3 pointer) {
    Market.TeamTicket t = Market.Store.GetInstance().FindTeam(m_teams.SelectedTeam);
    Market.Currency c = Market.Store.GetInstance().FindCurrency("coin");
    Market.TransactionVirtual trans = new Market.TransactionVirtual(t.Price, 1, t, c);
    trans.Success += this.TeamBuySuccess;
    trans.Fail += this.BuyFail;
    Market.Store.GetInstance().Buy(trans);
  }

  private void Update() {
    if(Input.GetKeyUp(KeyCode.Escape)) {
      MenuHandler.GetInstance().LoadPrevScene();
    }
    Market.PowerupTicket powerup = Market.Store.GetInstance().FindPowerup(m_powerups.SelectedPowerup);
    // Re-evaluated every frame, so a purchase that completes later shows up without an explicit
    // refresh.
    if(powerup.IsBought()) m_powerupBuy.Toggle(1); else m_powerupBuy.Toggle(0);
    Market.TeamTicket team = Market.Store.GetInstance().FindTeam(m_teams.SelectedTeam);
    if(team.IsBought()) m_teamBuy.Toggle(1); else m_teamBuy.Toggle(0);
    if(Market.Store.GetInstance().UnlockAll.IsBought()) m_unlockAll.Toggle(1); else m_unlockAll.Toggle(0);
    // Once remove-ads is bought the indicator is hidden. The activeSelf check stops it from being
    // set again every frame.
    if(Market.Store.GetInstance().RemoveAds.IsBought()) {
      m_removeAds.Toggle(1);
      if(this.m_praIndicator.activeSelf) {
          this.m_praIndicator.SetActive(false);
      }
    } else {
        m_removeAds.Toggle(0);
    }
    if(Market.Store.GetInstance() != null) {
      Market.Currency c = Market.Store.GetInstance().FindCurrency("coin");
      // Uses the same "N0" format as the main menu, so 2500 coins show as "2,500" under an English
      // culture.
      m_coins.text = c.Stock.ToString("N0");
    }
  }

  private void PowerupBuyClick(Button button, Vector3 pointer) {
    Market.PowerupTicket t = Market.Store.GetInstance().FindPowerup(m_powerups.SelectedPowerup);
    Market.TransactionIAP trans = new Market.TransactionIAP(t);
    trans.Success += this.PowerupBuySuccess;
    trans.Fail += this.BuyFail;
    Market.Store.GetInstance().Buy(trans);
  }

  /// <summary>
  /// Only powerup purchases are equipped on success; the team and pack handlers just show the
  /// prompt.
  /// </summary>
  private void PowerupBuySuccess(Market.ITransaction transaction) {
    Market.Store.GetInstance().Equip(transaction.Ticket);
    // Instantiate returns a copy whose Awake has already run but not its Start, so the product
    // name is set before the prompt animates in.
    PromptBuy buyPrompt = ((GameObject)Instantiate(m_promptBuy.gameObject)).GetComponent<PromptBuy>();
    if(buyPrompt != null) buyPrompt.Product.text = transaction.Ticket.Name;
  }

  private void TeamBuyClick(Button button, Vector3 pointer) {
    Market.TeamTicket t = Market.Store.GetInstance().FindTeam(m_teams.SelectedTeam);
    Market.TransactionIAP trans = new Market.TransactionIAP(t);
    trans.Success += this.TeamBuySuccess;
    trans.Fail += this.BuyFail;
    Market.Store.GetInstance().Buy(trans);
  }

  /// <summary>
  /// Shared by every purchase path, and spawns a new fail prompt for each failure.
  /// </summary>
  private void BuyFail(Market.ITransaction transaction) {
    Instantiate(m_promptBuyFail.gameObject);
  }

  private void TeamBuySuccess(Market.ITransaction transaction) {
    PromptBuy buyPrompt = ((GameObject)Instantiate(m_promptBuy.gameObject)).GetComponent<PromptBuy>();
    if(buyPrompt != null) buyPrompt.Product.text = transaction.Ticket.Name;
  }

  private void RemoveAdsClick(Button button, Vector3 pointer) {
    Market.TransactionRemoveAds trans = new Market.TransactionRemoveAds(Market.Store.GetInstance().RemoveAds);
    trans.Success += this.RemoveAdsSuccess;
    trans.Fail += this.BuyFail;
    Market.Store.GetInstance().Buy(trans);
  }

  private void RemoveAdsSuccess(Market.ITransaction transaction) {
    PromptBuy buyPrompt = ((GameObject)Instantiate(m_promptBuy.gameObject)).GetComponent<PromptBuy>();
    if(buyPrompt != null) buyPrompt.Product.text = transaction.Ticket.Name;
  }

  private void UnlockAllClick(Button button, Vector3 pointer) {
    // Does nothing if the pack is already bought. Otherwise each ticket in UnlockAll.Items becomes
    // a TransactionGift of 1 inside one pack transaction, so a pack of 3 items gives 3 gift parts.
    if(!Market.Store.GetInstance().UnlockAll.IsBought()) {
      List<Market.ITransaction> parts = new List<Market.ITransaction>();
      foreach(Market.Ticket t in Market.Store.GetInstance().UnlockAll.Items) {
        parts.Add(new Market.TransactionGift(1, t));
      }
      Market.TransactionIAPPack pack = new Market.TransactionIAPPack(Market.Store.GetInstance().UnlockAll, parts);
      pack.Success += this.UnlockAllSuccess;
      pack.Fail += this.BuyFail;
      Market.Store.GetInstance().Buy(pack);
    }
  }

  private void UnlockAllSuccess(Market.ITransaction transaction) {
    PromptBuy buyPrompt = ((GameObject)Instantiate(m_promptBuy.gameObject)).GetComponent<PromptBuy>();
    if(buyPrompt != null) buyPrompt.Product.text = transaction.Ticket.Name;
  }

  private void BackClick(Button button, Vector3 pointer) {
    Back();
  }

  private void Back() {
    MenuHandler.GetInstance().LoadPrevScene();
  }
}
