/*
 * Buys a ticket with an in-game currency through the Store singleton.
 */
using UnityEngine;


namespace Market{
	public class TransactionVirtual: ITransaction {

		private float m_price;
		private float m_quantity;
		private Ticket m_ticket;
		private Currency m_currency;
		private bool m_buyOnce;

		public event TransactionHandler Success;
		public event TransactionHandler Fail;

		public TransactionVirtual(float price, float quantity, Ticket ticket, Currency currency, bool buyOnce = false){
			m_price = price;
			m_currency = currency;
			m_quantity = quantity;
			m_ticket = ticket;
			m_buyOnce = buyOnce;
		}

		#region ITransaction

		public float Price{
			get{
				return m_price;
			}
			set{
				m_price = value;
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
				return m_currency;
			}
			set{
				m_currency = value;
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
		/// When BuyOnce is set and the ticket is already owned, this returns with no event.
		/// Otherwise the stock check comes first, so Take cannot fail for lack of funds after the
		/// ticket was given. Example: price 50, quantity 2 and stock 120 give a cost of 100, add 2
		/// to the ticket, leave 20 and raise Success. A stock of 80 or a null currency raises Fail
		/// with nothing changed.
		/// </summary>
		public void Excecute(){
			// Si el item ya ha sido comprado salir
			if(BuyOnce && Ticket.IsBought())
				return;
			// Quitar el efectivo necesario
			// Dar el ticket			
			if(Store.GetInstance().Enough(Exchange,Price*Quantity)
			   && Store.GetInstance().Give(Ticket, Quantity)
			   && Store.GetInstance().Take(Exchange, Price*Quantity))
			{
				//Lanzar evento de exito
				if(Success != null)
					Success(this);
			}
			else if(Fail != null)
				Fail(this);
		}

		#endregion
	}
}
