/*
 * A Ticket for a team, with a price and an opponent flag. It always starts with quantity 0, so
 * IsBought is false until a quantity is given.
 */
using UnityEngine;

namespace Market
{
	[System.Serializable]
	public class TeamTicket : Ticket
	{
		[SerializeField]
		protected TeamIds m_teamId;
		[SerializeField]
		protected float m_price;
		/// <summary>
		/// Without SerializeField, Unity serialization does not keep this flag; the constructor
		/// sets it to false.
		/// </summary>
		protected bool m_oponent;
		
		public TeamTicket(string id, string inapId, float price, string name, string description, TeamIds team) : base(id, inapId, name, description, 0.0f)
		{
			m_teamId = team;
			m_oponent = false;
			m_price = price;
		}
		
		public TeamIds TeamId
		{
			get{ return m_teamId; }
		}
		
		public float Price
		{
			get{ return m_price; }
			set{ m_price = value;}
		}
		
		public bool Oponent
		{
			get{ return m_oponent; }
			set{ m_oponent = value;}
		}
	}
}
