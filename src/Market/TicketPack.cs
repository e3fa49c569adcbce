/*
 * A Ticket bundling other tickets, which it copies from any sequence into an array sized to that
 * sequence's count.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Market
{
	[System.Serializable]
	public class TicketPack : Ticket
	{
		protected Ticket[] m_items;

		public TicketPack(string id, string inapId, string name, string description, float quantity, IEnumerable<Ticket> items) : base(id, inapId, name, description, quantity)
		{
			SetItems(items);
		}

		public Ticket[] Items
		{
			get{ return m_items; }
			set{ SetItems(value); }
		}

		public void SetItems(IEnumerable<Ticket> items)
		{
			// Enumerates once to count and again to fill, so the sequence must yield the same
			// items both times; e.g. a list of three tickets gives a three-element array.
			int it = 0;
			IEnumerator<Ticket> lenumerator = items.GetEnumerator();

			while(lenumerator.MoveNext())
			{
				++it;
			}
			m_items = new Ticket[it];

			it = 0;
			foreach(Ticket ticket in items)
			{
				m_items[it++] = ticket;
			}
		}
	}
}
