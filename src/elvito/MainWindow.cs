/*
 * Captures a byte stream from a serial port, splits it into sessions framed by control bytes and
 * writes each session as CSV and plain text next to a user-chosen base path; it also keeps the
 * settings file beside the executable. PLPbuttonOpenCOM_Click opens a port and starts
 * PLPStreamReadworker. Its DoWork loop runs a state machine over Flags, the session type and the
 * open field kind, and HandleLastField closes each field with the saved delimiter. The worker
 * passes text through PLPTxtBuffer and CurrentPLPstatus with progress codes 1 and 10; Disconnect
 * cancels it, and RunWorkerCompleted closes the port and unlocks the tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;

using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Geared;

using System.ComponentModel;
using System.IO.Ports;
using System.Diagnostics;

using System.Windows.Markup;
using System.Windows.Media.Converters;

namespace elvito
{    
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Loaded or created by ReadSettings; holds the last COM port, the language index and the
        /// CSV delimiter, and HandleLastField reads the delimiter from it on the worker thread each
        /// time it closes a field.
        /// </summary>
        public MySettings Settings;
        /// <summary>
        /// Full path of settings.xml, set by InitSettingsPath; SaveSettings and ReadSettings both
        /// use it, so InitSettingsPath must run before either of them.
        /// </summary>
        public string _DefaultSettingspath;
        public StringLibrary StringLib;
        public List<string> AvailableLanguages;

        //------------------------- Program start related ------------------------
        public void InitSettingsPath()
        {
            // Location is the full path of the running executable, so the settings file is kept in
            // the same folder as the program.
            string fullPath = System.Reflection.Assembly.GetEntryAssembly().Location;
            // Everything after the last backslash is cut off and settings.xml appended: for an
            // executable at dir\app.exe this gives dir\settings.xml. With no backslash,
            // LastIndexOf returns -1, Remove(0) yields an empty string and the bare file name is
            // used relative to the current folder.
            _DefaultSettingspath = fullPath.Remove(fullPath.LastIndexOf('\\') + 1) + "settings.xml";
        }

        /// <summary>
        /// Creates (overridese) settings file to default path
        /// </summary>
        public void SaveSettings()
        {
            // Writes the whole current Settings object over any earlier file; it is called
            // whenever the last port or the delimiter changes.
            Settings.Save(_DefaultSettingspath);
        }

        /// <summary>
        /// Load settings file frpm defautl path if exits, otherwise create the file with defuilt options.
        /// </summary>
        public void ReadSettings()
        {
            // Needs InitSettingsPath to have run and Settings to be a constructed object, because
            // both branches work on that instance; it also sets the delimiter menu checks, so the
            // window's controls must already exist.
            if (File.Exists(_DefaultSettingspath))
            {
                //File already exists
                Settings = Settings.Read(_DefaultSettingspath);
                // Set when any value had to be given a default, so the repaired file is written
                // back once and later starts read it unchanged.
                bool changed = false;
                try
                {
                    // Reading Length throws when LastCOM came back null, for instance when the
                    // value is absent from the file; the catch then gives the default port and
                    // marks the file for saving.
                    int x = Settings.LastCOM.Length;
                }
                catch
                {
                    Settings.LastCOM = "COM3"; changed = true;
                }
                try
                {
                    int x = Settings.LanguageIndex;
                }
                catch
                {
                    Settings.LanguageIndex = 0; changed = true;
                }
                try
                {
                    // Same null probe for the delimiter; a missing one becomes a comma, which
                    // matches the first case of the menu switch below.
                    int x = Settings.CSVdelimeter.Length;
                }
                catch
                {
                    Settings.CSVdelimeter = ","; changed = true;
                }

                if (changed)
                {
                    Settings.Save(_DefaultSettingspath);
                }
            }
            else
            {
                //File not exists yet
                Settings.LastCOM = "COM3";
                // Without a file the defaults are set on the new object and saved at once, so the
                // next start takes the first branch instead.
                Settings.LanguageIndex = 0;
                Settings.CSVdelimeter = ",";
                Settings.Save(_DefaultSettingspath);
            }


            //Set CSV delimeter
            switch (Settings.CSVdelimeter)
            {
                // Mirrors the saved delimiter on the four capture-tab menu items so exactly one of
                // them shows as checked; the CSVcomma export group is not touched here.
                case ",":
                    PLPCSVcomma.IsChecked = true;
                    PLPCSVsemicolon.IsChecked = false;
                    PLPCSVtabulator.IsChecked = false;
                    PLPCSVpipe.IsChecked = false;
                    break;

                case ";":
                    PLPCSVcomma.IsChecked = false;
                    PLPCSVsemicolon.IsChecked = true;
                    PLPCSVtabulator.IsChecked = false;
                    PLPCSVpipe.IsChecked = false;
                    break;

                case "\t":
                    PLPCSVcomma.IsChecked = false;
                    PLPCSVsemicolon.IsChecked = false;
                    PLPCSVtabulator.IsChecked = true;
                    PLPCSVpipe.IsChecked = false;
                    break;

                case "|":
                    PLPCSVcomma.IsChecked = false;
                    PLPCSVsemicolon.IsChecked = false;
                    PLPCSVtabulator.IsChecked = false;
                    PLPCSVpipe.IsChecked = true;
                    break;

                default:    //Undefined delimeter, nothing checked
                    PLPCSVcomma.IsChecked = false;
                    PLPCSVsemicolon.IsChecked = false;
                    PLPCSVtabulator.IsChecked = false;
                    PLPCSVpipe.IsChecked = false;
                    break;
            }
        }

        //------------------------ PLP section START ------------------------

        /// <summary>
        /// Open COM Port Context menu on-click event handler.
        /// Looks for open-able COM ports, and adds to context menu.
        /// </summary>
        private void PLPMenuOpen_Click(object sender, RoutedEventArgs e)
        {
            // The port list is rebuilt only while no capture runs; during a capture the menu is
            // disabled instead, so a second port cannot be opened over a running session.
            if (!PLPStreamReadworker.IsBusy)
            {
                // A port left open from an earlier attempt is closed first, so it can be picked
                // and opened again from the new list.
                if (mySerialPort.IsOpen)
                {
                    mySerialPort.Close();
                    UpdateStatusBar(new MyStatusBar(mySerialPort.PortName + " closed", Brushes.WhiteSmoke));
                }
                PLPStreamReadworker.CancelAsync();
                // The baud rate is fixed at 9600; parity, stop bits, data bits and handshake come
                // from the constructor.
                mySerialPort.BaudRate = 9600;
                PLPbtnOpenCOM.IsEnabled = true;
                // Old items are removed so the menu only lists ports that exist now.
                PLPbtnOpenCOM.Items.Clear();
                string[] ports = SerialPort.GetPortNames();
                foreach (string port in ports)
                {
                    MenuItem item = new MenuItem();
                    item.Header = port;
                    // Every item shares one handler, which reads the chosen port name back from
                    // the item's Header.
                    item.Click += PLPbuttonOpenCOM_Click;
                    // The port used last, kept in Settings.LastCOM, is shown bold as a hint.
                    if (port.Equals(Settings.LastCOM))
                    {
                        item.FontWeight = FontWeights.Bold;
                    }
                    PLPbtnOpenCOM.Items.Add(item);    //Finds all COM ports and lists in this object
                }
                // With no ports at all, a disabled placeholder item keeps the submenu from being
                // empty.
                if (PLPbtnOpenCOM.Items.Count == 0)
                {
                    MenuItem item = new MenuItem();
                    item.Header = "No COM Port found";
                    item.IsEnabled = false;
                    PLPbtnOpenCOM.Items.Add(item);
                }
                // Clears the base path, so each new capture asks for its output file again.
                PLPSaveFilePath = "";
            }
            else
            {
                PLPbtnOpenCOM.IsEnabled = false;
            }
        }

        /// <summary>
        /// Handles UART COM port receiver background thread destroying.
        /// </summary>
        private void PLPbtnDisconnect_Click(object sender, RoutedEventArgs e)
        {
            // Only requests cancellation: DoWork sees CancellationPending at the top of its loop
            // and returns, and RunWorkerCompleted then closes the port. A session still open at
            // that point is never written, since output happens only at its end byte.
            PLPStreamReadworker.CancelAsync();
        }

        /// <summary>
        /// Opens repeater port and starts data logger session from PLP.
        /// </summary>
        private void PLPbuttonOpenCOM_Click(object sender, RoutedEventArgs e)
        {
            // The sender is one of the items built in PLPMenuOpen_Click, whose Header holds the
            // port name.
            MenuItem c = sender as MenuItem;
            mySerialPort.BaudRate = 9600;
            mySerialPort.PortName = c.Header.ToString();
            // The choice is saved before opening, so it is remembered as the last port even if
            // opening fails.
            if (!mySerialPort.PortName.Equals(Settings.LastCOM))
            {
                Settings.LastCOM = mySerialPort.PortName;
                SaveSettings();
            }
            try
            {
                // Open throws for a busy or missing port; that and any other exception in this
                // block ends in the catch below, and the worker is not started.
                mySerialPort.Open();
                UpdateStatusBar(new MyStatusBar(mySerialPort.PortName + " opened succesfully", Brushes.LightGreen));
                //Create PLP logfile to HDD
                saveFileDialog1.Filter = "";
                saveFileDialog1.Title = "Create Backup file";
                saveFileDialog1.FileName = "";
                // The chosen name serves as a base path: DoWork appends .csv or .txt, or a _Stat_,
                // _Val_ or _Unknown_ suffix with a four-digit counter before the extension.
                if (saveFileDialog1.ShowDialog() == true)
                {
                    PLPSaveFilePath = saveFileDialog1.FileName;
                    UpdateStatusBar(new MyStatusBar(mySerialPort.PortName + " waiting...", Brushes.LightYellow));
                    // PLPmode must be COM before the worker starts, because DoWork reads bytes
                    // from the port only in that mode.
                    PLPmode = PLPmodes.COM;

                    PLPmenuDisconnect.IsEnabled = true;
                    PLPmenuConnect.IsEnabled = false;
                    // Code 2 keeps only the second tab enabled while the capture runs.
                    DisableOtherTabs(2);
                    // Flags and the counters are cleared before the worker starts, because DoWork
                    // and ProgressChanged read them from the first byte on.
                    Flags.Clear();
                    CurrentPLPstatus.Clear();
                    // Runs PLPStreamReader_DoWork on a thread-pool thread; RunWorkerAsync throws
                    // if the worker is still busy, which PLPMenuOpen_Click avoids by disabling the
                    // menu during a capture.
                    PLPStreamReadworker.RunWorkerAsync();
                }
                else
                {
                    // Cancelling the file dialog closes the port again, so the port is not held
                    // without a running capture.
                    mySerialPort.Close();
                    UpdateStatusBar(new MyStatusBar(mySerialPort.PortName + " opening aborted", Brushes.LightYellow));
                }
            }
            catch
            {
                MessageBox.Show(mySerialPort.PortName + " failed", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                UpdateStatusBar(new MyStatusBar(mySerialPort.PortName + " failed", Brushes.LightYellow));
            }
        }

        /// <summary>
        /// Data input captureing background thread. Reads COM port input and saves file.
        /// </summary>
        private void PLPStreamReader_DoWork(object sender, DoWorkEventArgs e)
        {
            // Per-session state: csvRow gathers finished CSV text, field the row still being
            // built, fieldBuffer the digits of Log indices, and FullTxtSessionBuffer and
            // measString the printable text for the .txt file.
            string csvRow = "";
            string field = "";
            string fieldBuffer = "";
            string FullTxtSessionBuffer = "";
            string measString = "";
            int measStringLength = 0;
            // ChecksumFromData holds the checksum value received after 0x05; ChecksumString
            // collects the check data bytes that follow, which are compared against it.
            string ChecksumFromData = "", ChecksumString="";
            // Raw copy of the current session's bytes, indexed by bc. bc restarts at 1 on each
            // session start byte, and the buffer doubles when a session outgrows it.
            byte[] measurement = new byte[524288];  //512 k byte
            int bc = 0;
            // Reset here because the field is shared with the UI thread and DoWork only ever sets
            // it to true.
            ChecksumErrorFound = false;
            // session is the type of the current session and field_last the kind of field now
            // being collected; control bytes switch both.
            PLCPrintModes session = PLCPrintModes.NonSpecified;
            PLCPrintFields field_last = PLCPrintFields.DefaultText;
            byte b = 0;
            bool HasPLPData = false;

            // Polls the port without waiting: when no byte is there the loop goes straight round
            // again, and cancellation is checked once per pass.
            while (!PLPStreamReadworker.CancellationPending)
            {
                HasPLPData = false;
                switch (PLPmode)
                {
                    case PLPmodes.COM:
                        if (mySerialPort.BytesToRead > 0)
                        {
                            // One byte is read per pass, and only after BytesToRead showed that
                            // one is available.
                            b = (byte)mySerialPort.ReadByte();
                            HasPLPData = true;
                        }
                        break;
                    // NET mode reads nothing, so in that mode the loop only spins until it is
                    // cancelled.
                    case PLPmodes.NET:
                        break;
                }
                if (!HasPLPData)
                {
                    continue;
                }
                // Before a session starts, every byte except the two start bytes is dropped, so a
                // capture that begins in the middle of a session resynchronises on the next start
                // byte.
                if (Flags.SessionStarted == false && b != 0x02 && b != 0x07) //Ignore bytes until Start of Text
                { continue; }
                // The raw buffer doubles when it is full: 524288 bytes become 1048576 when the
                // next byte arrives.
                if (bc == measurement.Length)
                {
                    Array.Resize(ref measurement, bc * 2);
                }
                measurement[bc] = b;
                bc++;
                // After the checksum column has ended, every byte except LF, CR and 0x06 is added
                // to the check data, including the fill zeros and the control bytes that are
                // handled below.
                if (Flags.CheckdataStarted == true && b != 0x0A && b != 0x0D && b != 0x06)
                {
                    ChecksumString += (char)b;
                }
                if (b == 0)
                {
                    //Ignore fill bytes
                    continue;
                }
                // Byte 0xF8 is stored raw, but it is turned into 0xB0 before it joins the text.
                if (b == 0xF8)
                {
                    b = 0xB0;
                }
                // Each byte, control bytes included, is added to the printable text before the
                // switch, so LF and backspace are in measString too; the backspace case depends on
                // this.
                measString += (char)b;
                switch (b)
                {
                    case 0x02:  //Start of Text - Beginning of PLP session
                        // The session type stays NonSpecified until the first ordinary byte,
                        // handled in the default case below, chooses it.
                        Flags.SessionStarted = true;
                        session = PLCPrintModes.NonSpecified;
                        field_last = PLCPrintFields.DefaultText;
                        Flags.ChecksumHandled = true;
                        csvRow = "";
                        field = "";
                        fieldBuffer = "";
                        FullTxtSessionBuffer = "";
                        measString = "";
                        // The start byte was already stored at the old position; storing it again
                        // at index 0 and setting bc to 1 makes every session's raw copy begin at
                        // the start of the buffer.
                        measurement[0] = 0x02;
                        bc = 1;
                        break;
                    case 0x03:  //End of text - End of session
                        // The field still open when the session ends is closed with a delimiter
                        // and added to the row.
                        field = HandleLastField(field_last, field, session, fieldBuffer);
                        csvRow += field;
                        string path = "";
                        // Output depends on the session type. Normal appends one CSV row per
                        // measurement to the base files; Stat, Val and Unknown each write their
                        // own numbered pair of files and open them; Log writes nothing here.
                        switch (session)
                        {
                            case PLCPrintModes.Normal:
                                CurrentPLPstatus.NormalMeasPrinted++;
                                csvRow += "\r\n";
                                path = PLPSaveFilePath + ".csv";
                                File.AppendAllText(path, csvRow, Encoding.UTF8);
                                path = PLPSaveFilePath + ".txt";
                                File.AppendAllText(path, FullTxtSessionBuffer, Encoding.UTF8);
                                break;
                            case PLCPrintModes.Stat:
                                CurrentPLPstatus.StatsPrinted++;
                                // The counter is padded to four digits, so the third stat session
                                // is written to base_Stat_0003.csv and base_Stat_0003.txt.
                                path = PLPSaveFilePath + "_Stat_" + CurrentPLPstatus.StatsPrinted.ToString("D4") + ".csv";
                                File.AppendAllText(path, csvRow, Encoding.UTF8);
                                try
                                {
                                    // Process.Start opens the file in the program the system
                                    // associates with its extension; a failure is ignored so the
                                    // capture goes on.
                                    Process.Start(path);
                                }
                                catch
                                {   //OK: No application is associated with 'csv' file extension.
                                }
                                path = PLPSaveFilePath + "_Stat_" + CurrentPLPstatus.StatsPrinted.ToString("D4") + ".txt";
                                File.AppendAllText(path, FullTxtSessionBuffer, Encoding.UTF8);
                                try
                                {
                                    Process.Start(path);
                                }
                                catch
                                {
                                    //OK: No application is associated with 'txt' file extension.
                                }
                                break;
                            case PLCPrintModes.Val:
                                CurrentPLPstatus.ValidationsPrinted++;
                                path = PLPSaveFilePath + "_Val_" + CurrentPLPstatus.ValidationsPrinted.ToString("D4") + ".csv";
                                File.AppendAllText(path, csvRow, Encoding.UTF8);
                                try
                                {
                                    Process.Start(path);
                                }
                                catch
                                {   //OK: No application is associated with 'csv' file extension.
                                }
                                path = PLPSaveFilePath + "_Val_" + CurrentPLPstatus.ValidationsPrinted.ToString("D4") + ".txt";
                                File.AppendAllText(path, FullTxtSessionBuffer, Encoding.UTF8);
                                try
                                {
                                    Process.Start(path);
                                }
                                catch
                                {
                                    //OK: No application is associated with 'txt' file extension.
                                }
                                break;
                            case PLCPrintModes.Unknown:
                                CurrentPLPstatus.UnknownFilesImported++;
                                path = PLPSaveFilePath + "_Unknown_" + CurrentPLPstatus.UnknownFilesImported.ToString("D4") + ".csv";
                                File.AppendAllText(path, csvRow, Encoding.UTF8);
                                try
                                {
                                    Process.Start(path);
                                }
                                catch
                                {   //OK: No application is associated with 'csv' file extension.
                                }
                                path = PLPSaveFilePath + "_Unknown_" + CurrentPLPstatus.UnknownFilesImported.ToString("D4") + ".txt";
                                File.AppendAllText(path, FullTxtSessionBuffer, Encoding.UTF8);
                                try
                                {
                                    Process.Start(path);
                                }
                                catch
                                {
                                    //OK: No application is associated with 'txt' file extension.
                                }
                                break;
                            case PLCPrintModes.NonSpecified:    //Impossible case
                            default: break;
                        }
                        // Code 10 tells ProgressChanged on the UI thread to rebuild the status bar
                        // summary from the counters.
                        PLPStreamReadworker.ReportProgress(10);
                        // Clearing SessionStarted makes the loop skip bytes again until the next
                        // start byte.
                        Flags.SessionStarted = false;
                        session = PLCPrintModes.NonSpecified;
                        field_last = PLCPrintFields.DefaultText;
                        break;
                    case 0x05:  //Beginning of measurement part 
                        // A header collected during a Normal session is written as its own CSV
                        // line only once, because a start byte never resets NormalHeaderPrinted,
                        // so later Normal sessions skip it.
                        if(Flags.NormalHeaderAvailable&&!Flags.NormalHeaderPrinted)
                        {
                            if (field.Length != 0)
                            {
                                csvRow += field + "\r\n";
                                Flags.NormalHeaderPrinted = true;
                            }
                        }
                        // From here on, the bytes up to the next column end form the received
                        // checksum.
                        field = "";
                        field_last = PLCPrintFields.CheckSum;
                        fieldBuffer = "";
                        // ChecksumHandled false marks that this measurement part still needs its
                        // checksum checked at the next 0x06 or LF.
                        Flags.ChecksumHandled = false;
                        ChecksumFromData = "";
                        ChecksumString = "";
                        break;
                    case 0x06:  //Beginnig of checksum data - laf3 line
                        // 0x06 closes the check data: the pending text is flushed first, then the
                        // checksum is tested.
                        field = HandleLastField(field_last, field, session, fieldBuffer);
                        // Text that arrived while no check data had started and the checksum was
                        // not yet handled is counted as one checksum error without any comparison.
                        if (field.Length > 0 && !Flags.CheckdataStarted && !Flags.ChecksumHandled)
                        {   //Checksum before checkdata
                            CurrentPLPstatus.CheckSumErrorCounter++;
                            ChecksumErrorFound = true;
                        }
                        else
                        {
                            // An empty received checksum is compared as "00000000".
                            if (ChecksumFromData.Equals(""))//No checksum in file
                            {
                                ChecksumFromData = "00000000";
                            }
                            // Calc.CalcChecksum is applied to the collected check data; any
                            // mismatch raises the error counter and sets the shared error flag.
                            if (!ChecksumFromData.Equals(Calc.CalcChecksum(ChecksumString)))
                            {   
                                CurrentPLPstatus.CheckSumErrorCounter ++;
                                ChecksumErrorFound = true;
                            }
                        }
                        // The checksum is now handled and collection of check data stops; the next
                        // field starts as default text.
                        Flags.ChecksumHandled = true;
                        Flags.CheckdataStarted = false;
                        field_last = PLCPrintFields.DefaultText;
                        fieldBuffer = "";
                        break;
                    case 0x07:  //StartTransmit char
                        // 0x07 starts a Normal session directly, with no type byte after it, and
                        // clears NormalHeaderAvailable so that HandleLastField sets it again when
                        // a header arrives.
                        Flags.SessionStarted = true;
                        Flags.NormalHeaderAvailable = false;
                        Flags.ChecksumHandled = true;
                        session = PLCPrintModes.Normal;
                        field_last = PLCPrintFields.DefaultText;
                        csvRow = "";
                        field = "";
                        fieldBuffer = "";
                        FullTxtSessionBuffer = "";
                        measString = "";
                        measurement[0] = 0x07;
                        bc = 1;
                        break;
                    case 0x08:  //Backspace - delete last char
                        // measString already ends with the backspace itself, so cutting two
                        // characters removes it and the character before it: "AB" followed by a
                        // backspace becomes "A". With one character or none the text becomes
                        // empty.
                        measStringLength = measString.Length;
                        if (measStringLength > 1)
                        {
                            measString = measString.Substring(0, measStringLength - 2); //Cut last char
                        }
                        else
                        {
                            measString = "";
                        }
                        // In Log sessions a backspace ends a number inside a Mute or StatNumber
                        // field: the first number after such a field starts is the column index,
                        // the second the row index, and later ones are ignored.
                        if (session == PLCPrintModes.Log && (field_last == PLCPrintFields.Mute || field_last == PLCPrintFields.StatNumber))
                        {
                            if (!Flags.Log_got_col_index)
                            {
                                // int.Parse throws on an empty or non-numeric buffer; the
                                // exception ends DoWork and RunWorkerCompleted reports it.
                                Flags.Log_col_number = int.Parse(fieldBuffer);
                                Flags.Log_got_col_index = true;
                            }
                            else if (!Flags.Log_got_row_index)
                            {
                                Flags.Log_row_number = int.Parse(fieldBuffer);
                                Flags.Log_got_row_index = true;
                            }
                            else
                            {
                            }
                            fieldBuffer = "";
                        }
                        break;
                    case 0x0A: //End of line - Start new csvRow to buffer
                        // The line end flushes the open field and then runs the same checksum test
                        // as 0x06.
                        field = HandleLastField(field_last, field, session, fieldBuffer);
                        if (field.Length > 0 && !Flags.CheckdataStarted && !Flags.ChecksumHandled)
                        {   //Checksum before checkdata
                            CurrentPLPstatus.CheckSumErrorCounter++;
                            ChecksumErrorFound = true;
                        }
                        else
                        {
                            if (ChecksumFromData.Equals(""))//No checksum in file
                            {
                                ChecksumFromData = "00000000";
                            }
                            if (!ChecksumFromData.Equals(Calc.CalcChecksum(ChecksumString)))
                            {
                                CurrentPLPstatus.CheckSumErrorCounter ++;
                                ChecksumErrorFound = true;
                            }
                        }
                        // Unlike 0x06, the line end leaves ChecksumHandled false, so a following
                        // line that brings text but no check data of its own is counted as a
                        // checksum error.
                        Flags.ChecksumHandled = false;
                        Flags.CheckdataStarted = false;
                        // Other sessions get one CSV line per received line, while a Normal
                        // session keeps adding fields to a single row that only gets its line
                        // break at 0x03. With a comma, Normal lines "A" and "12" end as "A,12,"
                        // plus CRLF.
                        if (session != PLCPrintModes.Normal)
                        {
                            csvRow += field + "\r\n";
                        }
                        else
                        {
                            csvRow += field;
                        }
                        // The received line, including its line feed, joins the session text that
                        // is written to the .txt file.
                        FullTxtSessionBuffer += measString;
                        field = "";
                        measString = "";
                        // Once a header has been seen, it counts as printed at the first line end,
                        // so header characters on later lines are no longer collected.
                        if (Flags.NormalHeaderAvailable)
                        {
                            Flags.NormalHeaderPrinted = true;
                        }
                        field_last = PLCPrintFields.DefaultText;
                        fieldBuffer = "";
                        // PLPTxtBuffer is written here on the worker thread and read by
                        // ProgressChanged on the UI thread.
                        if (session == PLCPrintModes.Log)
                        {   //Log shows changing lines
                            PLPTxtBuffer = csvRow;
                        }
                        else
                        {   //Non Log shows whole frame
                            PLPTxtBuffer = FullTxtSessionBuffer;
                        }
                        // Code 1 makes the UI copy PLPTxtBuffer into the viewer and scroll to the
                        // bottom.
                        PLPStreamReadworker.ReportProgress(1);
                        break;
                    case 0x0D: //CR - Unused char for UART
                        break;
                    case 0x16: //start header
                        // When the open field is default text it is not closed, so header
                        // characters continue that text without a delimiter.
                        if (field_last != PLCPrintFields.DefaultText)
                        {
                            field = HandleLastField(field_last, field, session, fieldBuffer);
                        }
                        field_last = PLCPrintFields.Header;
                        fieldBuffer = "";
                        break;
                    case 0x18: //column end
                        // measString is cleared, so the printed text of this line up to the column
                        // end is left out of the .txt output.
                        measString = "";
                        // After 0x05 the column end takes the collected text as the received
                        // checksum and starts collecting check data; in any other state it only
                        // closes the field.
                        if (field_last == PLCPrintFields.CheckSum)
                        {
                            ChecksumFromData = field;
                            field = "";
                            Flags.CheckdataStarted = true;
                        }
                        else
                        {
                            field = HandleLastField(field_last, field, session, fieldBuffer);
                        }
                        field_last = PLCPrintFields.DefaultText;
                        break;
                    case 0x1A: //start mute
                        // Mute and StatNumber starts clear the Log index flags, so the next two
                        // backspaces read a column index and then a row index.
                        field = HandleLastField(field_last, field, session, fieldBuffer);
                        field_last = PLCPrintFields.Mute;
                        Flags.Log_got_col_index = false;
                        Flags.Log_got_row_index = false;
                        fieldBuffer = "";
                        break;
                    case 0x1C: //Start test mode
                        field = HandleLastField(field_last, field, session, fieldBuffer);
                        field_last = PLCPrintFields.TestMode;
                        fieldBuffer = "";
                        break;
                    case 0x1D: // Start text
                        if (field_last != PLCPrintFields.DefaultText || field.Length > 0)
                        {
                            field = HandleLastField(field_last, field, session, fieldBuffer);
                        }
                        field_last = PLCPrintFields.Text;
                        fieldBuffer = "";
                        break;
                    case 0x1E: //Start Number
                        field = HandleLastField(field_last, field, session, fieldBuffer);
                        field_last = PLCPrintFields.Number;
                        fieldBuffer = "";
                        break;
                    case 0x1F: //Start statistics number
                        field = HandleLastField(field_last, field, session, fieldBuffer);
                        field_last = PLCPrintFields.StatNumber;
                        Flags.Log_got_col_index = false;
                        Flags.Log_got_row_index = false;
                        fieldBuffer = "";
                        break;
                    default: //Process other chars
                        // The first ordinary byte after 0x02 only picks the session type and is
                        // not added to any field.
                        if (session == PLCPrintModes.NonSpecified)
                        {
                            switch (b)
                            {
                                case 0x53: //S is stat
                                    session = PLCPrintModes.Stat;
                                    break;
                                case 0x56: //V is validation
                                    session = PLCPrintModes.Val;
                                    break;
                                case 0x4C: //L is log
                                    session = PLCPrintModes.Log;
                                    break;
                                default:
                                    session = PLCPrintModes.Unknown;
                                    break;
                            }
                        }
                        else
                        {
                            switch (field_last)
                            {
                                case PLCPrintFields.DefaultText:
                                case PLCPrintFields.Text:
                                    field += (char)b;
                                    break;
                                case PLCPrintFields.Number:
                                case PLCPrintFields.StatNumber:
                                    if (session != PLCPrintModes.Log)
                                    {
                                        // Outside Log sessions, spaces and plus signs are dropped
                                        // from numbers, so " +12.5" is stored as "12.5".
                                        if (b != 0x20 && b != 0x2B)
                                            field += (char)b;
                                    }
                                    else
                                    {
                                        // In Log sessions number digits go to fieldBuffer instead,
                                        // for the backspace case to parse.
                                        fieldBuffer += (char)b;
                                    }
                                    break;
                                case PLCPrintFields.Mute:
                                case PLCPrintFields.TestMode:
                                    if (session == PLCPrintModes.Log)
                                    {
                                        fieldBuffer += (char)b;
                                    }
                                    break;
                                case PLCPrintFields.Header:
                                    // Header characters are collected only until the header has
                                    // been printed once.
                                    if (!Flags.NormalHeaderPrinted)
                                        field += (char)b;
                                    break;
                                case PLCPrintFields.CheckSum:
                                    field += (char)b;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// If the last field was text or number, this function collects field data without end separator
        /// </summary>
        private string HandleLastField(PLCPrintFields LastField, string CsvRow, PLCPrintModes PrintMode, string FieldBuffer)
        {
            // Returns the row in progress, passed in as CsvRow, closed according to the kind of
            // field that was open. Text and headers lose trailing spaces and get the delimiter,
            // numbers get the delimiter, Mute and TestMode come back unchanged. With a comma, Text
            // "Temp  " gives "Temp," and Number "A,12" gives "A,12,".
            string retStr = "";
            switch (LastField)
            {
                case PLCPrintFields.DefaultText:
                    // An empty default field adds nothing, so flushing with nothing collected puts
                    // no stray delimiter into the row.
                    if (CsvRow.Length != 0)
                    {
                        retStr = CsvRow.TrimEnd(' ') + Settings.CSVdelimeter;
                    }
                    break;
                case PLCPrintFields.Text:
                    retStr = CsvRow.TrimEnd(' ') + Settings.CSVdelimeter;
                    break;
                // In Log sessions StatNumber, TestMode and Mute return an empty string, which
                // clears the caller's row in progress.
                case PLCPrintFields.StatNumber:
                    if (PrintMode != PLCPrintModes.Log)
                        retStr = CsvRow + Settings.CSVdelimeter;
                    else { }
                    break;
                case PLCPrintFields.Number:
                    retStr = CsvRow + Settings.CSVdelimeter;
                    break;
                case PLCPrintFields.TestMode:
                    if (PrintMode != PLCPrintModes.Log)
                        retStr = CsvRow;
                    else { }
                    break;
                case PLCPrintFields.Mute:
                    if (PrintMode != PLCPrintModes.Log)
                        retStr = CsvRow;
                    else { }
                    break;
                case PLCPrintFields.Header:
                    // Only a Normal session header sets NormalHeaderAvailable; once the header has
                    // been printed, header text comes back without trimming or a delimiter.
                    if (PrintMode == PLCPrintModes.Normal)
                    {
                        Flags.NormalHeaderAvailable = true;
                        if (Flags.NormalHeaderPrinted)
                        {
                            retStr = CsvRow;
                        }
                        else
                        {
                            retStr = CsvRow.TrimEnd(' ') + Settings.CSVdelimeter;
                        }
                    }
                    else
                    {
                        retStr = CsvRow.TrimEnd(' ') + Settings.CSVdelimeter;
                    }
                    break;
                // A checksum field returns an empty string; the 0x18 case takes its text as the
                // received checksum instead.
                case PLCPrintFields.CheckSum:
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// Updataes shown COM data when new line received or measurement have finished.
        /// </summary>
        private void PLPStreamReader_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread, where BackgroundWorker raises ProgressChanged for the window
            // that created it; it acts only on codes 1 and 10.
            if (e.ProgressPercentage == 1) //New lines in last session
            {   //Update text box
                PLPTxtViewer.Text = PLPTxtBuffer;
                PLPScrollViewer.ScrollToBottom();
            }
            else if (e.ProgressPercentage == 10) //End of session, update status bar
            {
                // The colour starts green, is replaced by yellow when unknown sessions exist and
                // then by red when log lines are missing, so red wins when both apply.
                StatusBar.Background = Brushes.LightGreen;
                string s1 = "", s2 = "", s3 = "", s4 = "", s5 = "", s6 = "", s7 = "";
                if (CurrentPLPstatus.NormalMeasPrinted > 0)
                    s1 = string.Format("Measurements: {0,3}\t", CurrentPLPstatus.NormalMeasPrinted);
                if (CurrentPLPstatus.StatsPrinted > 0)
                    s2 = string.Format("Stat files: {0,2}\t", CurrentPLPstatus.StatsPrinted);
                if (CurrentPLPstatus.ValidationsPrinted > 0)
                    s3 = string.Format("Validation files: {0,2}\t", CurrentPLPstatus.ValidationsPrinted);
                if (CurrentPLPstatus.LogFilesPrinted > 0)
                    s4 = string.Format("Log files: {0,2}\t", CurrentPLPstatus.LogFilesPrinted);
                if (CurrentPLPstatus.UnknownFilesImported > 0)
                { StatusBar.Background = Brushes.LightYellow; s5 = string.Format("Unknown files: {0,2}\t", CurrentPLPstatus.UnknownFilesImported); }
                if (CurrentPLPstatus.LogMissingLinesCounter > 0)
                { StatusBar.Background = Brushes.Red; s7 = string.Format("\tMissing log line count: {0}", CurrentPLPstatus.LogMissingLinesCounter); }
                // Parts with a zero count are left out, so only the session types seen so far
                // appear.
                StatusText.Text = s1 + s2 + s3 + s4 + s5 + s6 + s7;
            }
        }

        /// <summary>
        /// Background thread completed, data import session ended.
        /// </summary>
        private void PLPStreamReader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Also runs when DoWork ends by an exception; the COM branch still closes the port and
            // re-enables both tabs, and the error is then shown.
            switch (PLPmode)
            {
                // The port is closed here, after the reading loop has returned, so it is never
                // closed while DoWork is still reading from it.
                case PLPmodes.COM:
                    mySerialPort.Close();
                    StatusBar.Background = Brushes.WhiteSmoke;
                    StatusText.Text = mySerialPort.PortName + " port closed.";
                    // Code -1 re-enables both tabs.
                    DisableOtherTabs(-1);
                    PLPmenuDisconnect.IsEnabled = false;
                    PLPmenuConnect.IsEnabled = true;
                    break;
                case PLPmodes.NET:
                    break;
                case PLPmodes.LogFile:
                    StatusBar.Background = Brushes.WhiteSmoke;
                    StatusText.Text = "Log File processed";
                    DisableOtherTabs(-1);
                    break;
            }
            // e.Error holds an exception thrown by DoWork, such as an int.Parse failure or a
            // failed file write.
            if (e.Error != null)
            {   //Capture stopped by an error
                UpdateStatusBar(new MyStatusBar("Data capture stopped: " + e.Error.Message, Brushes.Red));
                MessageBox.Show("Data capture stopped: " + e.Error.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            //Open first meas Log file
            if (CurrentPLPstatus.NormalMeasPrinted > 0)
            {
                // Normal measurements are appended to the base files during the capture without
                // being opened, so the .csv and .txt files are opened once here.
                string path = PLPSaveFilePath + ".csv";
                try
                {
                    Process.Start(path);
                }
                catch
                {   //OK: No application is associated with 'csv' file extension.

                }
                path = PLPSaveFilePath + ".txt";
                try
                {
                    Process.Start(path);
                }
                catch
                {   //OK: No application is associated with 'txt' file extension.
                }
            }
        }

        /// <summary>
        /// Data importer initialization.
        /// </summary>
        public void InitPLP()
        {
            //Init STREAM reader worker.
            PLPStreamReadworker = new BackgroundWorker();
            // Both flags are needed: CancelAsync and ReportProgress throw
            // InvalidOperationException when the matching flag is false.
            PLPStreamReadworker.WorkerSupportsCancellation = true;
            PLPStreamReadworker.WorkerReportsProgress = true;
            PLPStreamReadworker.DoWork += new DoWorkEventHandler(PLPStreamReader_DoWork);
            PLPStreamReadworker.ProgressChanged += new ProgressChangedEventHandler(PLPStreamReader_ProgressChanged);
            PLPStreamReadworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PLPStreamReader_RunWorkerCompleted);
            // Connect starts enabled and Disconnect disabled; PLPbuttonOpenCOM_Click and
            // RunWorkerCompleted swap the two.
            PLPmenuDisconnect.IsEnabled = false;
            PLPmenuConnect.IsEnabled = true;
            // Flags and CurrentPLPstatus must exist before a capture starts, because
            // PLPbuttonOpenCOM_Click calls Clear on both.
            Flags = new PLPflags();
            CurrentPLPstatus = new PLPstatus();
            
        }
        //------------------------ PLP section END ------------------------

        public Brush GreenColour = Brushes.Lime;
        /// <summary>
        /// Brushes for over-limit (red), under-limit (blue) and in-range (green) values in the grid
        /// rows, the large max label and the chart limit lines.
        /// </summary>
        public Brush RedColour = Brushes.Red;
        public Brush BlueColour = Brushes.DodgerBlue;
        public static string version = "1.0";

        /// <summary>
        /// Set in the constructor to this window, so other classes can reach it through a static
        /// field.
        /// </summary>
        public static MainWindow Instance;
        /// <summary>
        /// Culture-independent number format with a dot decimal separator, set in the constructor
        /// and used to parse and print measurement values.
        /// </summary>
        private NumberFormatInfo format;
        /// <summary>
        /// All measurements loaded for the data view; getDevices replaces the list and _rowId
        /// indexes into it.
        /// </summary>
        public List<ReadedData> _Measures;
        /// <summary>
        /// _rowId is the measurement shown now and rowNumber the number of rows getDevices lists;
        /// the navigation and selection handlers keep _rowId below rowNumber.
        /// </summary>
        public int _rowId = 0;
        public int rowNumber = 0;

        //UART
        public SerialPort mySerialPort;
        /// <summary>
        /// Source of the captured bytes; DoWork reads only in COM mode.
        /// </summary>
        public enum PLPmodes
        {
            COM,
            NET,
            LogFile
        }
        public PLPmodes PLPmode;
        /// <summary>
        /// Kind of field currently being collected, chosen by the last control byte; it decides
        /// where DoWork puts ordinary bytes and how HandleLastField closes the field.
        /// </summary>
        private enum PLCPrintFields
        {
            DefaultText,
            Text,
            Mute,
            Number,
            StatNumber,
            Header,
            TestMode,
            CheckSum
        }
        /// <summary>
        /// Type of the current session: NonSpecified until the first byte after 0x02 picks Stat,
        /// Val, Log or Unknown, while 0x07 sets Normal directly.
        /// </summary>
        private enum PLCPrintModes
        {
            Normal,
            Stat,
            Val,
            Log,
            NonSpecified,
            Unknown
        }
        public const int INFO = 1000;
        public const int WARNING = 1001;
        public const int ERROR = 1002;

        public PLPflags Flags;
        public PLPstatus CurrentPLPstatus;
        /// <summary>
        /// Set by DoWork on any checksum mismatch and reset when DoWork starts.
        /// </summary>
        public bool ChecksumErrorFound = false;
        /// <summary>
        /// Text shown in the capture viewer; written by the worker and read on the UI thread at
        /// progress code 1.
        /// </summary>
        private string PLPTxtBuffer = "";
        public string LogFileRawData = "";
        /// <summary>
        /// Base path of the capture output without extension; DoWork appends suffixes and
        /// extensions per session type.
        /// </summary>
        public string PLPSaveFilePath = "";
        public BackgroundWorker PLPStreamReadworker;

        public string _path;
        /// <summary>
        /// Path of the statistics report file that buttonStatCalc_Click creates and the print
        /// button reads again.
        /// </summary>
        public static string _tempFile;
        private List<int> _statFromList = new List<int>();
        private List<int> _statToList = new List<int>();
        private List<ReadedData> _statMeasures = new List<ReadedData>();

        /// <summary>
        /// Inputs and results of the last statistics run, filled by buttonStatCalc_Click and
        /// calcStat and read by printCalculatedRep and the report print.
        /// </summary>
        public static int _statFromId;
        public static int _statToId;
        public static double _statLsl;
        public static double _statUsl;
        public static string _statDev;
        public static string _statMode;
        public static int _statIn;
        public static int _statOver;
        public static int _statUnder;
        public static double _statAverage;
        public static double _statDeviation;
        public static double _statCpk;
        /// <summary>
        /// True while the channel 2 radio button is chosen; statistics then use the channel 2
        /// maxima.
        /// </summary>
        public static bool _statCh2Selected = false;
        private CartesianChart cart;

        private ZoomingOptions _zoomingMode;
        private bool _hover;
        private object _tooltip;
        private string _fademessage;

        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;

        private string Unit1_text;
        private string Unit2_text;


        public SeriesCollection SeriesCollection { get; set; }
        public LineSeries series1 { get; set; }
        public LineSeries series2 { get; set; }
        public LineSeries series3 { get; set; }
        public LineSeries series4 { get; set; }
        public LineSeries series5 { get; set; }
        public LineSeries series6 { get; set; }
        public LineSeries series7 { get; set; }
        public LineSeries seriesSum { get; set; }
        public string[] Labels { get; set; }
        public Func<double, string> Formatter { get; set; }
        public string YTitle { get; set; }
        public string YTitle2 { get; set; }
        public Func<double, string> YFormatter1 { get; set; }
        public Func<double, string> YFormatter2 { get; set; }
        public Func<double, string> XaxisFormatter { get; set; }
        public int FromN { get; set; }
        public int ToN { get; set; }
        public double X_ax_Res { get; set; }

        /// <summary>
        /// Label formatter for the first Y axis: 2.5 with Unit1_text "N" gives "2.5 N", with a dot
        /// decimal separator from format.
        /// </summary>
        private string Yformat1(double value)
        {
            return value.ToString("G", format) + " " + Unit1_text;
        }
        private string Yformat2(double value)
        {
            return value.ToString("G", format) + " " + Unit2_text;
        }
        /// <summary>
        /// X values are sample indices; multiplying by X_ax_Res, the sample period set in display,
        /// turns them into seconds. At 200 Hz X_ax_Res is 0.005, so 1000 is labelled "5 sec".
        /// </summary>
        private string Xformat(double value)
        {
            return (value * X_ax_Res).ToString("G", format) + " sec";
        }

        public ZoomingOptions ZoomingMode
        {
            get { return _zoomingMode; }
            set
            {
                _zoomingMode = value;
                // Called without a name, so the event carries a null property name, which makes
                // WPF refresh every binding and not only ZoomingMode.
                OnPropertyChanged();
            }
        }
        public bool hover
        {
            get { return _hover; }
            set
            {
                _hover = value;
                OnPropertyChanged();
            }
        }
        public object Tooltip { get; set; }
        public string FadeMessage
        {
            get { return _fademessage; }
            set
            {
                _fademessage = value;
                OnPropertyChanged("FadeMessage");
            }
        }
        public Visibility Invisible { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// propertyName defaults to null, so a call without an argument refreshes all bindings on
        /// this object.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
