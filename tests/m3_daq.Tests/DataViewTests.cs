/*
 * Tests reading a measurement export. Serializer.Deserialize loads a file into an Exportdatabase
 * of tables, rows and named columns. It returns null for a wrong root element or for a file that
 * stops in the middle of an element. LoadfromXMl.CutNumber rounds numeric text to the number of
 * decimal places that GetFormatString picks for a unit.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using elvito;
using Xml2CSharp;
using Xunit;

namespace m3_daq.Tests
{
    public class DataViewTests
    {
        [Fact]
        public void OpenedFileGivesTheTableRowsAndColumns()
        {
            // measures.stm3 is read from the test output folder, so the build must copy it there.
            Exportdatabase database = Serializer.Deserialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "measures.stm3"));

            Table table = database.Table.Single();
            Assert.Equal("MEASURES", table.Name);
            Assert.Equal(2, table.Row.Count);
            Assert.Equal("12.34567", table.Row[0].Col.First(x => x.Name == "max1").Text);
            // The first row's comment column reads back with null Text.
            Assert.Null(table.Row[0].Col.First(x => x.Name == "comment").Text);
            Assert.Equal("2", table.Row[1].Col.First(x => x.Name == "channel").Text);
            Assert.Equal("4.25", table.Row[1].Col.First(x => x.Name == "max1_2").Text);
        }

        [Theory]
        [InlineData("<?xml version=\"1.0\"?><database><table name=\"MEASURES\" /></database>")]
        [InlineData("<?xml version=\"1.0\"?><export-database><table name=\"MEASURES\">")]
        public void WrongRootOrMalformedFileGivesNull(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);

            Assert.Null(Serializer.Deserialize(path));
            File.Delete(path);
        }

        [Fact]
        public void NumbersAreCutToTheUnitsDecimalPlaces()
        {
            // A fixed format with "." as the decimal separator keeps the expected strings the same
            // under any machine culture.
            NumberFormatInfo format = new NumberFormatInfo { NegativeSign = "-", NumberGroupSeparator = " ", NumberDecimalSeparator = "." };

            // Here 12.34567 with Nm gives three places, so the last kept digit rounds up.
            Assert.Equal("12.346", LoadfromXMl.CutNumber("12.34567", LoadfromXMl.GetFormatString("Nm"), format));
            // An unknown unit also gets three places, padded with zeros.
            Assert.Equal("1.500", LoadfromXMl.CutNumber("1.5", LoadfromXMl.GetFormatString("unknown"), format));
            // Text that is not a number passes through unchanged.
            Assert.Equal("N/A", LoadfromXMl.CutNumber("N/A", LoadfromXMl.GetFormatString("Nm"), format));
        }
    }
}
