/*
 * Loads measurement records from an exported XML database into a list and hands them to the main
 * window. Load deserializes the file through Xml2CSharp.Serializer and walks each row of every
 * table named MEASURES. For each row it copies the named col values into a new ReadedData and
 * fills defaults for optional columns. It then rounds the max values with CutNumber, using a
 * decimal count that GetFormatString picks from the unit. The constructor creates Measures and
 * publishes the newest instance through the static Instance. Measures is never cleared, so each
 * Load call appends, and MainWindow.Instance must already exist when Load runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace elvito
{
    /// <summary>
    /// Row of display values held as strings, plus a WPF brush for its background; it has no
    /// behaviour of its own.
    /// </summary>
    public class gridList
    {
        public string Id { get; set; }
        public string Date { get; set; }
        public string Comment { get; set; }
        public string Device { get; set; }
        public string Test_mode { get; set; }
        public string Freq { get; set; }
        public string Max1_1 { get; set; }
        public string Max2_1 { get; set; }
        public string Max1_2 { get; set; }
        public string Max2_2 { get; set; }
        public string Unit1 { get; set; }
        public string Unit2 { get; set; }
        public string Unit1_2 { get; set; }
        public string Unit2_2 { get; set; }
        public string CalDate { get; set; }
        public string SetDate { get; set; }
        public string Max1 { get; set; }
        public string Pos1 { get; set; }
        public string Max2 { get; set; }
        public string Pos2 { get; set; }
        public string Speed { get; set; }
        public System.Windows.Media.Brush BackGroundColor { get; set; }
        public string Upper { get; set; }
        public string Lower { get; set; }
    }


    public class LoadfromXMl
    {
        /// <summary>
        /// Grows by one ReadedData per MEASURES row across all Load calls; nothing here removes
        /// entries.
        /// </summary>
        public List<ReadedData> Measures;
        /// <summary>
        /// Set by every constructor call, so it refers to the most recently created instance.
        /// </summary>
        public static LoadfromXMl Instance;
        /// <summary>
        /// Replaced on each Load and used to print numbers with '-' for negatives and '.' as the
        /// decimal separator; the space group separator has no effect on the fixed-point F formats
        /// used here.
        /// </summary>
        public System.Globalization.NumberFormatInfo format;

        public LoadfromXMl()
        {
            Measures = new List<ReadedData>();
            Instance = this;
        }
        /// <summary>
        /// Rows are processed in document order. A column read outside a try (_id, cal_date, date,
        /// mode, unit, data and others) is required: if it is missing, First throws
        /// InvalidOperationException, which is not caught here. Load then stops partway, with
        /// earlier rows already in Measures and getDevices not called.
        /// </summary>
        public void Load(string path)
        {
            var database = Xml2CSharp.Serializer.Deserialize(path);
            // A null result means the file did not deserialize; the message box takes the place of
            // an exception, and Load returns before touching Measures or the main window.
            if (database == null || !database.Table.Any())
            {
                System.Windows.MessageBox.Show("Import xml failed. Wrong structure.","Import");
                return;
            }
            // Built before any row is read because CutNumber needs it at the end of every row.
            format = new System.Globalization.NumberFormatInfo();
            format.NegativeSign = "-";
            format.NumberGroupSeparator = " ";
            format.NumberDecimalSeparator = ".";
            foreach (var table in database.Table)
            {
                // The comparison is exact and case-sensitive, and other tables are skipped; a
                // table without a name attribute has a null Name and throws here.
                if (table.Name.Equals("MEASURES"))
                {
                    foreach (var row in table.Row)
                    {
                        ReadedData measure = new ReadedData();
                        // Required; the text is copied even when it is null.
                        measure._id = row.Col.First(x => x.Name == "_id").Text;
                        // A missing channel column falls back to "1", while a present column with
                        // null text becomes an empty string.
                        try
                        {
                            if (row.Col.First(x => x.Name == "channel").Text == null)
                            {
                                measure.channel = "";
                            }
                            else
                            {
                                measure.channel = row.Col.First(x => x.Name == "channel").Text;
                            }
                        }
                        catch
                        {
                            measure.channel = "1";
                        }
                        measure.cal_date = row.Col.First(x => x.Name == "cal_date").Text;
                        // Empty dates, and dates shorter than 10 characters, are shown as "N/A".
                        if (measure.cal_date == null || measure.cal_date.Length < 10)
                        { measure.cal_date = "N/A"; }
                        // set_date is optional, and three cases all become "N/A": a missing
                        // column, null text (the NullReferenceException from Length is caught by
                        // the inner try), or a value shorter than 10 characters, so a 9-character
                        // value is replaced.
                        try
                        {
                            measure.set_date = row.Col.First(x => x.Name == "set_date").Text;
                            try
                            {
                                if (measure.set_date.Length < 10)
                                { measure.set_date = "N/A"; }
                            }
                            catch
                            {
                                measure.set_date = "N/A";
                            }
                        }
                        catch
                        {
                            measure.set_date = "N/A";
                        }
                        measure.date = row.Col.First(x => x.Name == "date").Text;
                        // comment is required, but null text becomes an empty string, so this
                        // field is never null.
                        if (row.Col.First(x => x.Name == "comment").Text == null)
                        {
                            measure.comment = "";
                        }
                        else
                        {
                            measure.comment = row.Col.First(x => x.Name == "comment").Text;
                        }
                        measure.mode = row.Col.First(x => x.Name == "mode").Text;
                        measure.device = row.Col.First(x => x.Name == "device").Text;
                        measure.ymax = row.Col.First(x => x.Name == "ymax").Text;
                        // The second-channel columns ymax2, data_number2, max1_2, ch2selected,
                        // trigger2, natR2, dispConv2 and data2 are optional. Only a missing column
                        // maps to an empty string; a present column with null text stays null.
                        try
                        {
                            measure.ymax2 = row.Col.First(x => x.Name == "ymax2").Text;
                        }
                        catch
                        {
                            measure.ymax2 = "";
                        }
                        measure.freq = row.Col.First(x => x.Name == "freq").Text;
                        measure.data_number = row.Col.First(x => x.Name == "data_number").Text;
                        try
                        {
                            measure.data_number2 = row.Col.First(x => x.Name == "data_number2").Text;
                        }
                        catch
                        {
                            measure.data_number2 = "";
                        }
                        measure.max1 = row.Col.First(x => x.Name == "max1").Text;
                        // max2 must exist, but null text becomes "", which CutNumber later returns
                        // unchanged.
                        if (row.Col.First(x => x.Name == "max2").Text == null)
                        {
                            measure.max2 = "";
                        }
                        else
                        {
                            measure.max2 = row.Col.First(x => x.Name == "max2").Text;
                        }
                        measure.unit = row.Col.First(x => x.Name == "unit").Text;
                        try
                        {
                            measure.max1_2 = row.Col.First(x => x.Name == "max1_2").Text;
                        }
                        catch
                        {
                            measure.max1_2 = "";
                        }
                        // Unlike the other second-channel fields, max2_2 and unit2 also turn null
                        // text into an empty string.
                        try
                        {
                            if (row.Col.First(x => x.Name == "max2_2").Text == null)
                            {
                                measure.max2_2 = "";
                            }
                            else
                            {
                                measure.max2_2 = row.Col.First(x => x.Name == "max2_2").Text;
                            }
                        }
                        catch
                        {
                            measure.max2_2 = "";
                        }
                        try
                        {
                            if (row.Col.First(x => x.Name == "unit2").Text == null)
                            {
                                measure.unit2 = "";
                            }
                            else
                            {
                                measure.unit2 = row.Col.First(x => x.Name == "unit2").Text;
                            }
                        }
                        catch
                        {
                            measure.unit2 = "";
                        }
                        measure.dispScale = row.Col.First(x => x.Name == "dispScale").Text;
                        try
                        {
                            measure.ch2selected = row.Col.First(x => x.Name == "ch2selected").Text;
                        }
                        catch
                        {
                            measure.ch2selected = "";
                        }
                        measure.upper = row.Col.First(x => x.Name == "upper").Text;
                        measure.lower = row.Col.First(x => x.Name == "lower").Text;
                        measure.trigger = row.Col.First(x => x.Name == "trigger").Text;
                        try
                        {
                            measure.trigger2 = row.Col.First(x => x.Name == "trigger2").Text;
                        }
                        catch
                        {
                            measure.trigger2 = "";
                        }
                        measure.lastX = row.Col.First(x => x.Name == "lastX").Text;
                        measure.natR1 = row.Col.First(x => x.Name == "natR1").Text;
                        try
                        {
                            measure.natR2 = row.Col.First(x => x.Name == "natR2").Text;
                        }
                        catch
                        {
                            measure.natR2 = "";
                        }
                        measure.dispConv = row.Col.First(x => x.Name == "dispConv").Text;
                        try
                        {
                            measure.dispConv2 = row.Col.First(x => x.Name == "dispConv2").Text;
                        }
                        catch
                        {
                            measure.dispConv2 = "";
                        }
                        measure.data = row.Col.First(x => x.Name == "data").Text;
                        try
                        {
                            measure.data2 = row.Col.First(x => x.Name == "data2").Text;
                        }
                        catch
                        {
                            measure.data2 = "";
                        }
                        // A missing speed column defaults to "Manual"; a present one with null
                        // text stays null.
                        try
                        {
                            measure.speed = row.Col.First(x => x.Name == "speed").Text;
                        }
                        catch
                        {
                            measure.speed = "Manual";
                        }
                        // pos1unit is "deg" whenever the pos1 column exists, even with null text,
                        // and is empty only when the column is missing; pos2 follows the same
                        // rule.
                        try
                        {
                            measure.pos1 = row.Col.First(x => x.Name == "pos1").Text;
                            measure.pos1unit = "deg";
                        }
                        catch
                        {
                            measure.pos1 = "";
                            measure.pos1unit = "";
                        }
                        try
                        {
                            measure.pos2 = row.Col.First(x => x.Name == "pos2").Text;
                            measure.pos2unit = "deg";
                        }
                        catch
                        {
                            measure.pos2 = "";
                            measure.pos2unit = "";
                        }


                        // Rounds the max values for display: max1 and max2 use unit, and the
                        // second-channel pair uses unit2. For example, max1 "12.34567" with unit
                        // "Nm" gets F3 and becomes "12.346"; empty or non-numeric text comes back
                        // unchanged.
                        measure.max1 = CutNumber(measure.max1, GetFormatString(measure.unit), format);
                        measure.max2 = CutNumber(measure.max2, GetFormatString(measure.unit), format);
                        measure.max1_2 = CutNumber(measure.max1_2, GetFormatString(measure.unit2), format);
                        measure.max2_2 = CutNumber(measure.max2_2, GetFormatString(measure.unit2), format);

                        // Assigned on every row with the same value, the total row count of the
                        // current MEASURES table; it stays untouched when that table has no rows.
                        MainWindow.Instance.rowNumber = table.Row.Count;
                        Measures.Add(measure);
                    }
                }
            }

            // Runs even when no MEASURES table was found, and passes the whole accumulated list,
            // including rows from earlier Load calls.
            MainWindow.Instance.getDevices(Measures);

        }

        /// <summary>
        /// Parses with the invariant culture, so the input must use '.' as its decimal point, then
        /// formats the value with formatstring and numformat. Any parse or format failure returns
        /// the input as it was: null stays null, "" stays "", "abc" stays "abc". Example:
        /// "-3.14159" with "F2" and Load's format gives "-3.14".
        /// </summary>
        public static string CutNumber(string number,string formatstring,System.Globalization.NumberFormatInfo numformat)
        {
            string str;
            try
            {
                str = double.Parse(number, System.Globalization.CultureInfo.InvariantCulture).ToString(formatstring, numformat);
            }
            catch
            {
                str = number;
            }

            return str;
        }

        /// <summary>
        /// Maps a unit name to a fixed-point format whose digit sets the decimals shown; for
        /// example, "Tonn" and "mV/V" give F4 (four decimals) and "Ncm" gives F1. Matching is exact
        /// and case-sensitive, so an unknown unit, an empty string or null falls to the F3 default.
        /// </summary>
        public static string GetFormatString(string unit)
        {
            string format="";
            switch (unit)
            {
                case "Nm":
                    format = "F3";
                    break;
                case "dNm":
                    format = "F2";
                    break;
                case "Ncm":
                    format = "F1";
                    break;
                case "Kgfcm":
                    format = "F2";
                    break;
                case "LbfIn":
                    format = "F2";
                    break;
                case "LbfFt":
                    format = "F3";
                    break;
                case "N":
                    format = "F2";
                    break;
                case "Kg":
                    format = "F3";
                    break;
                case "Lb":
                    format = "F2";
                    break;
                case "Tonn":
                    format = "F4";
                    break;
                case "mm":
                    format = "F2";
                    break;
                case "%":
                    format = "F2";
                    break;
                case "mV/V":
                    format = "F4";
                    break;
                default:
                    format = "F3";
                    break;
            }
            return format;
        }
    }

}
