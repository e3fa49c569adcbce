/*
 * Contract for objects that write themselves through an XmlWriter and read themselves back from an
 * XmlNode.
 */
using System.Xml;

namespace Market
{
	public interface IXmlStorageable
	{
		void Write(XmlWriter document);
		void Read(XmlNode document);
	}
}
