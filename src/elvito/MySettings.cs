using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace elvito
{
    /// <summary>
    /// Program settings kept in settings.xml. A value absent from the file reads back as null (0 for
    /// LanguageIndex), and ReadSettings then fills its default.
    /// </summary>
    public class MySettings
    {
        public string LastCOM;
        public int LanguageIndex;
        public string CSVdelimeter;

        /// <summary>
        /// Reads the settings stored at path. The reader keeps white space, so a tab delimiter
        /// reads back as a tab.
        /// </summary>
        public MySettings Read(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(MySettings));
            using (XmlReader reader = XmlReader.Create(path))
            {
                return (MySettings)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Writes these settings to path, replacing the file.
        /// </summary>
        public void Save(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(MySettings));
            using (StreamWriter writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, this);
            }
        }
    }
}
