/*
 * Maps a row element to the list of its col children.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName="row")]
	public class Row {
		[XmlElement(ElementName="col")]
		public List<Col> Col { get; set; }
	}
}
