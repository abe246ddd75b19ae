/*
 * Writes MySettings to a temporary XML file with Save and reads it back with Read. Also checks
 * that an element missing from the file leaves its field null instead of making Read fail.
 */
using System.IO;
using elvito;
using Xunit;

namespace m3_daq.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SaveThenReadGivesBackTheValues()
        {
            string path = Path.GetTempFileName();
            // The tab delimiter checks that white space survives the write and the read.
            MySettings settings = new MySettings { LastCOM = "COM7", LanguageIndex = 0, CSVdelimeter = "\t" };
            settings.Save(path);

            MySettings read = new MySettings().Read(path);

            Assert.Equal("COM7", read.LastCOM);
            Assert.Equal("\t", read.CSVdelimeter);
            File.Delete(path);
        }

        [Fact]
        public void ValueAbsentFromTheFileReadsBackNull()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<?xml version=\"1.0\"?><MySettings><LastCOM>COM3</LastCOM></MySettings>");

            MySettings read = new MySettings().Read(path);

            Assert.Equal("COM3", read.LastCOM);
            // Read fills no defaults, so the absent CSVdelimeter stays null.
            Assert.Null(read.CSVdelimeter);
            File.Delete(path);
        }
    }
}
