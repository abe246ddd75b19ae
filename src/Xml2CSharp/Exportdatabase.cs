/*
 * Root object for an export-database document: its name attribute and every table element beneath
 * it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName="export-database")]
	public class Exportdatabase {
		[XmlElement(ElementName="table")]
		public List<Table> Table { get; set; }
		[XmlAttribute(AttributeName="name")]
		public string Name { get; set; }
	}

}
