/*
 * Adapts the carousel for buying teams. After each base move it looks up the store ticket for the
 * team at the same index, shows its name and price, and sets the buy toggle to its bought or
 * not-bought face.
 */
using UnityEngine;

public class TeamScroll : ScrollContainer {
	
	[SerializeField]
	private TeamIds[] m_teams;
	[SerializeField]
	private GUIText m_name;
	[SerializeField]
	private GUIText m_price;
	[SerializeField]
	private ToggleButton m_buy;
	

	/// <summary>
	/// m_teams must line up index for index with the base class's m_objects.
	/// </summary>
	public TeamIds SelectedTeam {
		get {
			return m_teams[SelectedIndex];
		}
	}
	
	protected override void ContainerStart()
	{
		base.ContainerStart();
		// Clicks no longer flip the toggle, so its face follows only the ticket state set in
		// DisplayObject.
		m_buy.ClickToggleEnabled = false;
	}

	protected override void DisplayObject(int index)
	{
		base.DisplayObject(index);

		Market.TeamTicket ticket = Market.Store.GetInstance().FindTeam(m_teams[index]);
		if(ticket.IsBought()) {
			m_buy.Toggle(1);
		}
		else {
			m_buy.Toggle(0);
		}
		
		m_name.text = ticket.Name;
		m_price.text = ticket.Price.ToString("N0");
	}
}
