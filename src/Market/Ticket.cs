/*
 * Base store item holding identifiers, text, an equipped flag and a quantity, saved as a Ticket
 * XML element. Read finds the element with this Id and passes the saved quantity and equipped
 * state to the Store singleton through Give and Equip, rather than setting fields directly.
 * Equality and hashing use Id alone, so tickets with the same Id count as one in collections.
 */
using System;
using System.Xml;
using UnityEngine;

namespace Market
{
	[System.Serializable]
	public class Ticket : IXmlStorageable
	{
		[SerializeField]
		protected string m_id;
		[SerializeField]
		protected string m_idIAP;
		[SerializeField]
		protected string m_idIapIOS;

		[SerializeField]
		protected string m_description;
		[SerializeField]
		protected string m_name;

		/// <summary>
		/// Not serialized by Unity; it persists only through Write and Read.
		/// </summary>
		protected bool m_equipped;
		[SerializeField]
		protected float m_quantity;
		
		public Ticket(string id, string inapId, string name, string description, float quantity)
		{
			m_id = id; IdIAP = inapId; m_quantity = quantity;
			m_description = description; m_name = name;
			m_equipped = false;
		}
		
		public string Id
		{
			get{ return m_id; }
			set{ m_id = value; }
		}
		
		public string IdIAP
		{
			get{ return m_idIAP; }
			set{ m_idIAP = value; }
		}
		
		public string Description
		{
			get{ return m_description; }
			set{ m_description = value; }
		}
		
		public string Name
		{
			get{ return m_name; }
			set{ m_name = value; }
		}
		
		public bool Equipped
		{
			get{ return m_equipped; }
			set{ m_equipped = value; }
		}
		public float Quantity
		{
			get{ return m_quantity; }
			set{ m_quantity = value; }
		}
		
		public virtual bool IsBought()
		{
			// Any positive quantity counts as bought, while zero or a negative value does not.
			// Subtypes may override this rule.
			return (Quantity > 0.0f)? true : false;
		}
		
		public void Write(XmlWriter document) 
		{
			document.WriteStartElement("Ticket");
			document.WriteAttributeString("ID", Id);
			document.WriteAttributeString("Equipped", Equipped.ToString());
			document.WriteAttributeString("Quantity", Quantity.ToString());
			document.WriteEndElement();
		}
		
		public void Read(XmlNode document) 
		{
			// These defaults leave the store untouched when no element with this Id exists.
			bool equipped = false;
			float quantity = 0.0f;
			XmlNodeList node = document.SelectNodes("Ticket");
			
			foreach(XmlNode n in node)
			{
				if(n.Attributes["ID"].Value == Id)
				{
					equipped = bool.Parse(n.Attributes["Equipped"].Value);	
					quantity = float.Parse(n.Attributes["Quantity"].Value);					
					break;
				}
			}
			
			// A saved quantity of 2 calls Store.Give(this, 2) instead of assigning Quantity here.
			if(quantity != 0.0f)
			{
				Store.GetInstance().Give (this, quantity);
			}
			
			if(equipped)
			{
				Store.GetInstance().Equip(this);
			}
		}
		
		public bool IsIAP()
		{
			// True when the IAP id is non-empty; m_idIAP must not be null.
			return (m_idIAP.Length > 0)? true : false;
		}

		/// <summary>
		/// Objects that are not tickets fall back to Object's reference equality.
		/// </summary>
		public override bool Equals (object obj)
		{
			if(obj is Ticket)
			{
				Ticket ticket = (Ticket)obj;
				return Id.Equals(ticket.Id);
			}
			else
				return base.Equals (obj);
		}

		public override int GetHashCode ()
		{
			return Id.GetHashCode ();
		}
	}
}
