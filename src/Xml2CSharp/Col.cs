/*
 * Maps one col element: its name attribute and its text content.
 */
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName="col")]
	public class Col {
		[XmlAttribute(AttributeName="name")]
		public string Name { get; set; }
		[XmlText]
		public string Text { get; set; }
	}
}
