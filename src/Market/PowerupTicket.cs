/*
 * A Ticket that also records the powerup it applies to, an array of multiplier values and a price.
 * All of these are serialized fields set through the constructor or the setters.
 */
using UnityEngine;

namespace Market
{
	[System.Serializable]
	public class PowerupTicket : Ticket
	{
		[SerializeField]
		protected PowerupIds m_powerId;
		[SerializeField]
		protected float[] m_multiplier;
		[SerializeField]
		protected float m_price;
		
		/// <summary>
		/// Quantity goes to the base Ticket, where it decides IsBought. The multiplier array
		/// reference is stored as given.
		/// </summary>
		public PowerupTicket(string id, string inapId, string name, string description, float quantity, PowerupIds pwrId, float[] multiplier, float price) : base(id, inapId, name, description, quantity)
		{
			m_powerId = pwrId;
			m_multiplier = multiplier;
			m_price = price;
		}
		
		public PowerupIds PowerId
		{
			get{ return m_powerId; }
			set{ m_powerId = value;}
		}
		
		public float[] Multiplier
		{
			get{ return m_multiplier; }
			set{ m_multiplier = value;}
		}
		
		public float Price
		{
			get{ return m_price; }
			set{ m_price = value;}
		}
	}
}
