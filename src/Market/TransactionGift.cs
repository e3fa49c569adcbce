/*
 * Grants a ticket for free through the Store singleton, as a transaction whose Price is always 0
 * and Exchange always null. Excecute adds Quantity to the ticket with Store.Give and raises
 * Success only when Give accepts the amount.
 */
using UnityEngine;


namespace Market{
	public class TransactionGift : ITransaction
	{
		private float m_quantity;
		private Ticket m_ticket;
		private bool m_buyOnce;

		public event TransactionHandler Success;
		public event TransactionHandler Fail;

		public TransactionGift(float quantity, Ticket ticket, bool buyOnce = false){
			m_quantity = quantity;
			m_ticket = ticket;
			m_buyOnce = buyOnce;
		}


		#region ITransaction

		public float Price{
			get{
				return 0;
			}
			set{
			}
		}

		public float Quantity{
			get{
				return m_quantity;
			}
			set{
				m_quantity = value;
			}
		}

		public Ticket Ticket{

			get{
				return m_ticket;
			}
			set{
				m_ticket = value;
			}
		}

		public Currency Exchange{
			get{
				return null;
			}
			set{
			}
		}

		public bool BuyOnce{
			get{
				return m_buyOnce;
			}
			set{
				m_buyOnce = value;
			}
		}

		/// <summary>
		/// When BuyOnce is set and the ticket is already owned, the call ends early and raises no
		/// event at all.
		/// </summary>
		public void Excecute(){
			// Si el item ya ha sido comprado salir
			if(BuyOnce && Ticket.IsBought())
				return;
			// Dar el ticket
			if(Store.GetInstance().Give(Ticket, Quantity))
				// Lanzar evento de exito
			if(Success != null)
				Success(this);
		}

		#endregion
	}
}
