/*
 * Reads the file at a path and deserializes it into an Exportdatabase, returning null rather than
 * throwing when the XML does not match.
 */
using System.IO;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    public static class Serializer
    {
        public static Exportdatabase Deserialize(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                var ser = new XmlSerializer(typeof(Exportdatabase));

                using (TextReader reader = new StreamReader(stream))
                {
                    // Only deserialization is guarded here; a missing or unreadable file still
                    // throws from File.OpenRead.
                    try
                    {
                        return ser.Deserialize(reader) as Exportdatabase;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }
    }
}
