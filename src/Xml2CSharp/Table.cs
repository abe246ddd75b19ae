/*
 * Maps a table element: its name attribute and its repeated row children.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName="table")]
	public class Table {
		[XmlElement(ElementName="row")]
		public List<Row> Row { get; set; }
		[XmlAttribute(AttributeName="name")]
		public string Name { get; set; }
	}

}
