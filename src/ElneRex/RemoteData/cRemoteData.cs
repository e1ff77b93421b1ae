using System.Globalization;
using System.Text;
using System.Xml;

namespace ElneRex.RemoteData
{
	/// <summary>
	/// The parsed remote document handed to the registered components; blobs are found by the CRC of their name.
	/// </summary>
	public class cRemoteData
	{
		XmlDocument m_Document;

		public cRemoteData(XmlDocument document)
		{
			m_Document = document;
		}

		public static uint GetCRC(string crcName)
		{
			return new Crc32().ComputeChecksum(Encoding.UTF8.GetBytes(crcName));
		}

		/// <summary>
		/// With no parent: the blob whose crc attribute is the CRC of name. Under a parent: its child element name.
		/// Null when missing.
		/// </summary>
		public XmlNode GetNodeFromXML(string name, XmlNode parent)
		{
			if (parent != null)
			{
				return parent[name];
			}

			uint crc = GetCRC(name);
			foreach (XmlNode node in m_Document.DocumentElement.ChildNodes)
			{
				uint nodeCrc;
				if (node.Name == "blob" && node.Attributes["crc"] != null
					&& uint.TryParse(node.Attributes["crc"].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out nodeCrc)
					&& nodeCrc == crc)
				{
					return node;
				}
			}
			return null;
		}

		public int GetIntFromXml(string key, XmlNode node, int defaultValue)
		{
			XmlNode valueNode = node != null ? node[key] : null;
			int value;
			if (valueNode != null && int.TryParse(valueNode.InnerText.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return defaultValue;
		}
	}
}
