namespace elvito
{
    /// <summary>
    /// Progress flags for one import session. The constructor and Clear must set the same starting
    /// values, so a new field has to be added to both.
    /// </summary>
    public class PLPflags
    {
        public bool SessionStarted;
        public bool CheckdataStarted; 
        public bool ChecksumHandled;
        public bool NormalHeaderAvailable;
        public bool NormalHeaderPrinted;

        public bool Log_got_col_index;         // Column indexes found from log file header
        public bool Log_got_row_index;         // Row indexes found from log file header
        public int Log_col_number;             // How many columns needed in log
        public int Log_row_number;             // How many rows needed in log
        public int Latest_log_line_counter;    // Antaa viimeisimmän logirivin juoksevan numeron
        public bool Log_got_filename;          // PLP Logfile title does not need calibration daatetime and title contains only Ymax and date


        public PLPflags()
        {
            SessionStarted = false;
            CheckdataStarted = false;
            ChecksumHandled = false;
            NormalHeaderAvailable = false;
            NormalHeaderPrinted = false;

            Log_got_col_index = false;
            Log_got_row_index = false;
            Log_col_number = 0;
            Log_row_number = 0;
            // Starts at -1, not 0, both here and in Clear.
            Latest_log_line_counter = -1;
            Log_got_filename = false;
        }

        public void Clear()
        {
            SessionStarted = false;
            CheckdataStarted = false;
            ChecksumHandled = false;
            NormalHeaderAvailable = false;
            NormalHeaderPrinted = false;
            Log_got_col_index = false;
            Log_got_row_index = false;
            Log_col_number = 0;
            Log_row_number = 0;
            Latest_log_line_counter = -1;
            Log_got_filename = false;
        }

    }

    /// <summary>
    /// Running counters for imported and printed items and for checksum and missing-line errors.
    /// All start at zero and Clear returns them to zero.
    /// </summary>
    public class PLPstatus
    {
        public int NormalMeasPrinted;
        public int StatsPrinted;
        public int ValidationsPrinted;
        public int UnknownFilesImported;
        public int LogFilesPrinted;
        public int CheckSumErrorCounter;
        public int LogMissingLinesCounter;
      
        public PLPstatus()
        {
            NormalMeasPrinted = 0; 
            StatsPrinted = 0;
            ValidationsPrinted = 0;
            UnknownFilesImported = 0;
            LogFilesPrinted = 0;
            CheckSumErrorCounter = 0;
            LogMissingLinesCounter = 0;
        }

        public void Clear()
        {
            NormalMeasPrinted = 0;
            StatsPrinted = 0;
            ValidationsPrinted = 0;
            UnknownFilesImported = 0;
            LogFilesPrinted = 0;
            CheckSumErrorCounter = 0;
            LogMissingLinesCounter = 0;
        }


    }

    /// <summary>
    /// One log-column description tied to a column and row position. The default constructor sets
    /// Description to an empty string rather than null.
    /// </summary>
    public class PLPLogText
    {
        public int Col_number { get; set; }
        public int Row_number { get; set; }
        public string Description { get; set; }

        public PLPLogText()
        {
            Col_number = 0;
            Row_number = 0;
            Description = "";
        }

        public PLPLogText(int Col,int Row, string text)
        {
            Col_number = Col;
            Row_number = Row;
            Description = text;
        }
    }



    class Calc
    {

        /// <summary>
        /// Computes a Fletcher-style 32-bit checksum over the characters of data and returns it
        /// as 8 uppercase hex digits. Example: "AB" gives word 0x4241, so lower = upper = 0x4241
        /// and the result is "42414241"; "ABC" then adds 'C' (0x43) alone, giving lower 0x4284,
        /// upper 0x84C5 and "84C54284".
        /// </summary>
        public static string CalcChecksum(string data)
        {
            int len;
            try
            {
                // A null string throws here and yields "00000000", which is also what an empty
                // string returns, so the two cannot be told apart by the result.
                len = data.Length;
            }

            catch
            {
                return "00000000";
            }

            ushort word;
            ushort lower = 0;    //lower 16-bit word
            ushort upper = 0;    //upper 16-bit word

            int indForCheckSum = 0;

            // Runs only while at least two characters remain; a final single character is handled
            // after the loop.
            while (len > indForCheckSum + 1)
            {
                // Compares with the character whose code is 0, not the digit '0'. Everything from
                // the first such character onward is left out of the sum.
                if (data[indForCheckSum] == 0)
                    break;

                // Pairs are little-endian: the second character becomes the high byte and the
                // first the low byte. The shift is cast to ushort, so only the low 8 bits of the
                // second character survive, while the first character is added with all 16 bits.
                word = data[indForCheckSum + 1];
                word = (ushort)(word << 8);
                word = (ushort)(word + data[indForCheckSum]);
                indForCheckSum = indForCheckSum + 2;

                // Both sums wrap modulo 65536 through the ushort casts. Upper accumulates each new
                // lower, so swapping two pairs changes the result even when lower stays the same.
                lower = (ushort)(lower + word);
                upper = (ushort)(upper + lower);
            }

            // An odd-length tail adds its last character as a whole word; it is skipped if it is
            // the code-0 character.
            if (len > indForCheckSum) // Odd data byte
            {
                if (data[indForCheckSum] != 0)
                {
                    word = data[indForCheckSum];
                    lower = (ushort)(lower + word);
                    upper = (ushort)(upper + lower);
                }
            }

            // Upper comes first, so the string reads as the 32-bit value (upper << 16) | lower.
            return upper.ToString("X4") + lower.ToString("X4");
        }
    }

    /// <summary>
    /// One measurement record, with every value held as the text it was read as. Numbers, dates and
    /// units are not parsed here.
    /// </summary>
    public class ReadedData
    {

        // ID of PLP measurement

        public string _id;

        // Channel is ch1 or ch2, depending of the measurement channel

        public string channel;

        // Datetime of check (validation) in EcmaScript format. Shows the time when device is checked (validated)

        public string cal_date;

        public string set_date;

        // Datetime of measurement in EcmaScript format. Shows the time when measurement is done

        public string date;
        public string comment;
        public string mode;
        public string device;

        // Maximum vertical scale value of measurement

        public string ymax;
        public string ymax2;

        // Frequency of measurement as Hz

        public string freq;

        // How many datapoints in this measurement: channel 1

        public string data_number;

        // How many datapoints in this measurement: channel 2

        public string data_number2;

        // Max is the mean value, as number, from start seconds to end seconds, channel 1

        public string max1;

        // Max is the mean value, as number, from start seconds to end seconds, channel 2

        public string max2;

        // Power unit : power unit datapoint mean value, Channel 1
        // Unit can be W, kW, mW or uW

        public string unit;

        // Power datapoint mean value, Channel 2

        public string max1_2;

        // Power unit datapoint mean value, Channel 1
        // Unit can be W, kW, mW or uW

        public string max2_2;

        // Energy unit : power unit datapoint mean value, Channel 2
        // Unit can be J, kJ, mJ or uJ

        public string unit2;

        public string dispScale;
        public string ch2selected;
        public string upper;
        public string lower;

        // One of the measurement parameters: Trigger [V], Channel 1

        public string trigger;

        // One of the measurement parameters: Trigger [V], Channel 2

        public string trigger2;
        public string lastX;

        // One of the measurement parameters: Natural R, Channel 1

        public string natR1;

        // One of the measurement parameters: Natural R, Channel 2

        public string natR2;

        // One of the measurement parameters: Data conversion factor, Channel 1

        public string dispConv;
        public string dispConv2;

        // Channel 1 datapoints from measurement, formatted as string: 100,100,100, etc

        public string data;

        // Channel 2 datapoints from measurement, formatted as string: 100,100,100, etc

        public string data2;
        public string speed;

        // Angular position, Channel 1

        public string pos1;

        // Angular position, Channel 2

        public string pos2;

        // Angular position unit : degrees or seconds, Channel 1

        public string pos1unit;

        // Angular position unit : degrees or seconds, Channel 2

        public string pos2unit;

        public ReadedData()
        {

            // ID of PLP measurement

            _id = "";

            // Channel is ch1 or ch2, depending of the measurement channel

            channel = "";

            // Datetime of check (validation) in EcmaScript format. Shows the time when device is checked (validated)

            cal_date = "";

            // Datetime of measurement in EcmaScript format. Shows the time when measurement is done

            date = "";
            comment = "";
            mode = "";
            device = "";

            // Maximum vertical scale value of measurement

            ymax = "";
            ymax2 = "";

            // Frequency of measurement as Hz

            freq = "";

            // How many datapoints in this measurement: channel 1

            data_number = "";

            // How many datapoints in this measurement: channel 2

            data_number2 = "";

            // Max is the mean value, as number, from start seconds to end seconds, channel 1

            max1 = "";

            // Max is the mean value, as number, from start seconds to end seconds, channel 2

            max2 = "";

            // Power unit : power unit datapoint mean value, Channel 1
            // Unit can be W, kW, mW or uW

            unit = "";

            // Power datapoint mean value, Channel 2

            max1_2 = "";

            // Power unit datapoint mean value, Channel 1
            // Unit can be W, kW, mW or uW

            max2_2 = "";

            // Energy unit : power unit datapoint mean value, Channel 2
            // Unit can be J, kJ, mJ or uJ

            unit2 = "";

            dispScale = "";
            ch2selected = "";
            upper = "";
            lower = "";

            // One of the measurement parameters: Trigger [V], Channel 1

            trigger = "";

            // One of the measurement parameters: Trigger [V], Channel 2

            trigger2 = "";
            lastX = "";

            // One of the measurement parameters: Natural R, Channel 1

            natR1 = "";

            // One of the measurement parameters: Natural R, Channel 2

            natR2 = "";

            // One of the measurement parameters: Data conversion factor, Channel 1

            dispConv = "";
            dispConv2 = "";

            // Channel 1 datapoints from measurement, formatted as string: 100,100,100, etc

            data = "";

            // Channel 2 datapoints from measurement, formatted as string: 100,100,100, etc

            data2 = "";
            speed = "";

            // Angular position, Channel 1

            pos1 = "";

            // Angular position, Channel 2

            pos2 = "";

            // Angular position unit : degrees or seconds, Channel 1

            pos1unit = "";

            // Angular position unit : degrees or seconds, Channel 2

            pos2unit = "";

        }
    }
    /// <summary>
    /// Text and background brush for the status bar. The default is the text "default" on white.
    /// </summary>
    public class MyStatusBar
    {
        public string Text;
        public System.Windows.Media.Brush BackGround;
        public MyStatusBar()
        {
            Text = "default";
            BackGround = System.Windows.Media.Brushes.White;
        }

        public MyStatusBar(string InitText, System.Windows.Media.Brush InitColour)
        {
            Text = InitText;
            BackGround = InitColour;
        }
    }


}
