/*
 * Holds a named currency amount and remembers its value from before the last Stock assignment. It
 * saves and restores the amount as a Currency XML element matched by ID.
 */
using UnityEngine;

using Market;

namespace Market
{
	[System.Serializable]
	public class Currency : IXmlStorageable
	{
		[SerializeField]
		protected string m_id;
		protected float m_deltaStock;
		[SerializeField]
		protected float m_stock;
		[SerializeField]
		protected string m_name;

		public Currency(string id, float stock, string name)
		{
			m_id = id;
			m_stock = stock;
			m_name = name;
			m_deltaStock = m_stock;
		}
		
		
		public string Id
		{
			get{ return m_id; }
			set{ m_id = value; }
		}
		
		public float DeltaStock
		{
			get{ return m_deltaStock; }
		}
		
		public float Stock
		{
			get{ return m_stock; }
			// DeltaStock takes the old value first, so it always holds the previous stock; e.g.
			// stock 10 set to 15 leaves DeltaStock at 10.
			set{ m_deltaStock = m_stock; m_stock = value; }
		}
		
		public string Name
		{
			get{ return m_name; }
			set{ m_name = value; }
		}
		
		public void Write(System.Xml.XmlWriter document) 
		{
			document.WriteStartElement("Currency");
			document.WriteAttributeString("ID", Id);
			document.WriteAttributeString("Stock", Stock.ToString());
			document.WriteEndElement();
		}

		public void Read(System.Xml.XmlNode document) 
		{
			System.Xml.XmlNodeList node = document.SelectNodes("Currency");
			
			foreach(System.Xml.XmlNode n in node)
			{
				// Only the first element with a matching ID is read, and it goes through the Stock
				// setter. With no match, Stock stays unchanged.
				if(n.Attributes["ID"].Value == Id)
				{
					Stock = float.Parse(n.Attributes["Stock"].Value);
					break;
				}
			}
		}
	}
}
