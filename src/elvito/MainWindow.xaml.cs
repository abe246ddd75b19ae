/*
 * Sets up the main window, then drives the data view: measurements are listed in a grid coloured
 * by their limits, the selected one is drawn as a chart, statistics are calculated, shown and
 * printed, and data is exported to CSV. getDevices fills the grid and selects row 0, and
 * dataGrid_SelectionChanged then calls display; the arrow buttons and double-click reach display
 * the same way through _rowId. buttonStatCalc_Click takes the measurements sharing the current
 * device and test mode. calcStat fills shared static results, and printCalculatedRep writes them
 * to a temporary file. The delimiter menus keep Settings.CSVdelimeter in step for exports and
 * capture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;

using LiveCharts;
using LiveCharts.Wpf;

using LiveCharts.Geared;


using System.IO.Ports;
using System.Diagnostics;

using System.Text.RegularExpressions;
using System.Windows.Media.Converters;
using System.Runtime.InteropServices;

namespace elvito
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Constructor and initialization of app
        /// </summary>
        public MainWindow()
        {
            // Must come first, since every later step touches controls declared in XAML.
            InitializeComponent();

            // Lets other classes reach this window through MainWindow.Instance.
            Instance = this;

            _Measures = new List<ReadedData>();
            SeriesCollection = new SeriesCollection();
            cart = new CartesianChart();   //LiveCharts
            // The chart stays hidden until display draws the first measurement.
            Chart.Visibility = Visibility.Hidden;
            openFileDialog1 = new OpenFileDialog();
            saveFileDialog1 = new SaveFileDialog();
            _rowId = 0;
            rowNumber = 0;
            // Measurement strings are parsed with this format instead of the user's culture, so
            // "12.5" reads as twelve and a half on any system.
            format = new NumberFormatInfo();
            format.NegativeSign = "-";
            format.NumberGroupSeparator = " ";
            format.NumberDecimalSeparator = ".";
            // The default tooltip is kept before it is switched off, so TooltipHandle can put it
            // back later.
            _tooltip = Chart.DataTooltip;
            _statFromList = new List<int>();
            _statToList = new List<int>();
            Chart.DataTooltip = null;   // Disables chart tooltip, the Tooltip checkbox enables it

            //Settings file handling
            try
            {
                // Order matters: the settings object must exist and the path must be set before
                // ReadSettings, which fills the object and writes to that path.
                Settings = new MySettings();    //Making settings object
                InitSettingsPath();             //Init SettingsPath using the current application path
                ReadSettings();                 //Read settings, if not exist: create.
            }
            catch
            {   //Can not create setting file on disk.
                // Reached when reading or writing the settings file throws, for example without
                // write access to the program folder.
                MessageBox.Show("Settings file could not be created at: " + _DefaultSettingspath + "\r\nProgram requires write access to local disk.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                System.Windows.Application.Current.Shutdown();
            }

            //Init COM variables
            mySerialPort = new SerialPort();
            // The line settings are 8 data bits, no parity, one stop bit and no handshake; the
            // baud rate is set when a port is chosen.
            mySerialPort.Parity = Parity.None;
            mySerialPort.StopBits = StopBits.One;
            mySerialPort.DataBits = 8;
            mySerialPort.Handshake = Handshake.None;

            mySerialPort.ReceivedBytesThreshold = 512;  //For buffered solution
            mySerialPort.ReadBufferSize = 8388608;      //8Mbyte, 131 sec buffer for Log files with single linebreaks (LogQuick)

            // Must run before any capture menu is used, because those handlers rely on the worker,
            // Flags and the status object it creates.
            InitPLP();  // Init. PLP importer. (Data Capturing)
            // The data view controls stay disabled until getDevices calls enableControlls.
            littleBigGrid.IsEnabled = false;
            ChecksumErrorFound = false;
            startUp();              // Data visualization tab related  grid enable.
        }

        /// <summary>
        /// Current outut links enable for existing data
        /// </summary>
        private void startUp()
        {
            // These controls need a loaded measurement; enableControlls turns them back on.
            littleBigGrid.IsEnabled = false;
            menuExp.IsEnabled = false;
            btnPrint.IsEnabled = false;
            ZoomCheckBox.IsChecked = true;
        }

        /// <summary>
        /// Updates status bar message according to input
        /// </summary>
        public void UpdateStatusBar(MyStatusBar Status)
        {
            // Both the background and the text are replaced; the capture code uses the colour to
            // show state, such as light green for an opened port and light yellow while waiting or
            // after a failure.
            StatusBar.Background = Status.BackGround;
            StatusText.Text = Status.Text;
        }

        /// <summary>
        /// Opens up dialog box for loading .stm3 file.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            openFileDialog1.Filter = "STM3|*.stm3";
            openFileDialog1.Title = "Select an ST-M3 measurement File";
            // Only .stm3 files can be picked; the path is kept in _path for printing, and
            // LoadfromXMl.Load reads the file.
            if (openFileDialog1.ShowDialog() == true)
            {
                _path = openFileDialog1.FileName;
                LoadfromXMl xml = new LoadfromXMl();
                xml.Load(_path);
            }
        }

        /// <summary>
        /// Enable / Disable tabs when data capture or import process is running.
        /// </summary>
        /// <param name="CurrentTab">Tab to be enabled.</param>
        public void DisableOtherTabs(int CurrentTab)
        {
            // Maps a code to the two tabs: -1 enables both, 1 only the first, 2 only the second,
            // and 0, 3 or any other value disables both. A capture passes 2 and its completion
            // passes -1.
            switch (CurrentTab)
            {
                case -1:    Tab1st.IsEnabled = true;
                            Tab2nd.IsEnabled = true;
                            break;
                case 0:     Tab1st.IsEnabled = false;
                            Tab2nd.IsEnabled = false;
                            break;
                case 1:     Tab1st.IsEnabled = true;
                            Tab2nd.IsEnabled = false;
                            break;
                case 2:     Tab1st.IsEnabled = false;
                            Tab2nd.IsEnabled = true;
                            break;
                case 3:     Tab1st.IsEnabled = false;
                            Tab2nd.IsEnabled = false;
                            break;
                default:    Tab1st.IsEnabled = false;
                            Tab2nd.IsEnabled = false;
                            break;
            }

        }

        /// <summary>
        /// Set CSV delimeter
        /// </summary>
        private void CSVdelimeter_Checked(object sender, RoutedEventArgs e)
        {
            string sDelim = "";
            // Export (CSV...), capture (PLPCSV...) and LOGCSV menu items all arrive here and are
            // told apart by Name; the export and capture groups are checked alike so both show the
            // same delimiter, while this code sets no check on the LOGCSV items.
            switch ((sender as MenuItem).Name)
            {
                case "CSVcomma":
                case "PLPCSVcomma":
                case "LOGCSVcomma":
                    CSVcomma.IsChecked = true;
                    CSVsemicolon.IsChecked = false;
                    CSVtabulator.IsChecked = false;
                    CSVpipe.IsChecked = false;
                    PLPCSVcomma.IsChecked = true;
                    PLPCSVsemicolon.IsChecked = false;
                    PLPCSVtabulator.IsChecked = false;
                    PLPCSVpipe.IsChecked = false;
                    sDelim = ",";
                    break;
                case "CSVsemicolon":
                case "PLPCSVsemicolon":
                case "LOGCSVsemicolon":
                    CSVcomma.IsChecked = false;
                    CSVsemicolon.IsChecked = true;
                    CSVtabulator.IsChecked = false;
                    CSVpipe.IsChecked = false;
                    PLPCSVcomma.IsChecked = false;
                    PLPCSVsemicolon.IsChecked = true;
                    PLPCSVtabulator.IsChecked = false;
                    PLPCSVpipe.IsChecked = false;
                    sDelim = ";";
                    break;
                case "CSVtabulator":
                case "PLPCSVtabulator":
                case "LOGCSVtabulator":
                    CSVcomma.IsChecked = false;
                    CSVsemicolon.IsChecked = false;
                    CSVtabulator.IsChecked = true;
                    CSVpipe.IsChecked = false;
                    PLPCSVcomma.IsChecked = false;
                    PLPCSVsemicolon.IsChecked = false;
                    PLPCSVtabulator.IsChecked = true;
                    PLPCSVpipe.IsChecked = false;
                    sDelim = "\t";
                    break;
                case "CSVpipe":
                case "PLPCSVpipe":
                case "LOGCSVpipe":
                    CSVcomma.IsChecked = false;
                    CSVsemicolon.IsChecked = false;
                    CSVtabulator.IsChecked = false;
                    CSVpipe.IsChecked = true;
                    PLPCSVcomma.IsChecked = false;
                    PLPCSVsemicolon.IsChecked = false;
                    PLPCSVtabulator.IsChecked = false;
                    PLPCSVpipe.IsChecked = true;
                    sDelim = "|";
                    break;
                default:    //Defaults to comma
                    CSVcomma.IsChecked = true;
                    CSVsemicolon.IsChecked = false;
                    CSVtabulator.IsChecked = false;
                    CSVpipe.IsChecked = false;
                    PLPCSVcomma.IsChecked = true;
                    PLPCSVsemicolon.IsChecked = false;
                    PLPCSVtabulator.IsChecked = false;
                    PLPCSVpipe.IsChecked = false;
                    sDelim = ",";
                    break;
            }
            // Settings are written only when the delimiter really changed; HandleLastField and the
            // exports read Settings.CSVdelimeter on every use, so the new choice applies at once,
            // even during a running capture.
            if (!sDelim.Equals(Settings.CSVdelimeter))
            {   //Save if changed.
                Settings.CSVdelimeter = sDelim;
                SaveSettings();
            }
        }

        /// <summary>
        /// Exports data to .csv
        /// </summary>
        private void buttonExp_Click(object sender, RoutedEventArgs e)
        {
            saveFileDialog1.Filter = "csv file (*.csv)|*.csv";
            // Every loaded measurement is exported, not only the selected one.
            if (saveFileDialog1.ShowDialog() == true)
            {
                exportData(saveFileDialog1);
            }
        }

        /// <summary>
        /// Exports data points to .csv
        /// </summary>
        private void buttonExpData_Click(object sender, RoutedEventArgs e)
        {
            saveFileDialog1.Filter = "csv file (*.csv)|*.csv";
            if (saveFileDialog1.ShowDialog() == true)
            {
                // Exports the measurement now shown, indexed by _rowId, together with its chart
                // points.
                exportDataPoints(_Measures[_rowId], saveFileDialog1);
            }
        }

        /// <summary>
        /// Prints data view to pdf. (Diagram not)
        /// </summary>
        private void buttonPrnt_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();

            if (printDialog.ShowDialog() == true)
            {
                var document = new FixedDocument();
                // The page size matches the printable area of the chosen printer, so the single
                // page fits it.
                document.DocumentPaginator.PageSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
                // MyPrint.printMeasure builds the page for the current measurement; it is wrapped
                // in a PageContent because a FixedDocument holds its pages only through
                // PageContent objects.
                var myPage = MyPrint.printMeasure(printDialog, _Measures[_rowId], document, _rowId, chartGrid, _path);
                PageContent Page = new PageContent();
                ((System.Windows.Markup.IAddChild)Page).AddChild(myPage);
                document.Pages.Add(Page);
                // The job name ends with the measurement date, so queued jobs can be told apart.
                printDialog.PrintDocument(document.DocumentPaginator, "VALVIVEL_Measure_" + _Measures[_rowId].date);
            }
        }

        /// <summary>
        /// Changes the view to next loaded item
        /// </summary>
        private void buttonR_Click(object sender, RoutedEventArgs e)
        {
            _rowId += 1;
            // A step past the last row is undone, so _rowId stays at rowNumber - 1.
            if (_rowId == rowNumber) _rowId -= 1;
            // Setting SelectedIndex raises dataGrid_SelectionChanged, which calls display for the
            // new row.
            dataGrid.SelectedIndex = _rowId;
        }

        /// <summary>
        /// Changes the view to previos loaded item
        /// </summary>
        private void buttonL_Click(object sender, RoutedEventArgs e)
        {
            _rowId -= 1;
            // Clamped at the first row in the same way.
            if (_rowId < 0) _rowId = 0;
            dataGrid.SelectedIndex = _rowId;
        }

        /// <summary>
        /// Event on ZoomCheckbox is checked
        /// </summary>
        private void Zoom_Checked(object sender, RoutedEventArgs e)
        {
            ZoomHandle(sender as CheckBox);
        }

        /// <summary>
        /// Event on ZoomCheckbox is unchecked
        /// </summary>
        private void Zoom_Unchecked(object sender, RoutedEventArgs e)
        {
            ZoomHandle(sender as CheckBox);
        }

        /// <summary>
        /// Zoom on chart "clicked" (checked/Unchecked)
        /// </summary>
        private void ZoomHandle(CheckBox checkBox)
        {
            bool enable = checkBox.IsChecked.Value;
            if (enable)
            {
                // Checked allows zooming on both axes; unchecked limits zooming to the time axis.
                Chart.Zoom = ZoomingOptions.Xy;
            }
            else
            {
                Chart.Zoom = ZoomingOptions.X;
            }
        }

        /// <summary>
        /// Event on TooltipCheckbox is checked
        /// </summary>
        private void Tooltip_Checked(object sender, RoutedEventArgs e)
        {
            TooltipHandle(sender as CheckBox);
        }

        /// <summary>
        /// Event on TooltipCheckbox is unchecked
        /// </summary>
        private void Tooltip_Unchecked(object sender, RoutedEventArgs e)
        {
            TooltipHandle(sender as CheckBox);
        }

        /// <summary>
        /// Tooltip "clicked" (checked/Unchecked)
        /// </summary>
        private void TooltipHandle(CheckBox checkBox)
        {
            bool enable = checkBox.IsChecked.Value;
            if (enable == true)
            {
                // Puts back the tooltip saved in the constructor and makes it list the values of
                // all series at the hovered point.
                Chart.DataTooltip = (UserControl)_tooltip;
                ((DefaultTooltip)Chart.DataTooltip).SelectionMode = TooltipSelectionMode.SharedYValues;
            }
            else
            {
                // A null DataTooltip turns tooltips off.
                Chart.DataTooltip = null;
            }
        }

        /// <summary>
        /// Event on HoverCheckbox is checked
        /// </summary>
        private void Hover_Checked(object sender, RoutedEventArgs e)
        {
            HoverHandle(sender as CheckBox);
        }

        /// <summary>
        /// Event on HoverCheckbox is unchecked
        /// </summary>
        private void Hover_Unchecked(object sender, RoutedEventArgs e)
        {
            HoverHandle(sender as CheckBox);
        }

        /// <summary>
        /// Hower "clicked" (checked/Unchecked)
        /// </summary>
        private void HoverHandle(CheckBox checkBox)
        {
            bool enable = checkBox.IsChecked.Value;
            // Hoverable decides whether the chart reacts to the mouse over its points.
            Chart.Hoverable = enable;
        }

        /// <summary>
        /// Handle row double-clicked mouse action in Data view
        /// </summary>
        private void datagrid_row_doubleClicked(Object sender, EventArgs e)
        {
            // SelectedIndex is -1 with no selection and may point at or past rowNumber, so such
            // values are ignored before display indexes _Measures.
            if (dataGrid.SelectedIndex >= rowNumber || dataGrid.SelectedIndex < 0)
                return;
            _rowId = dataGrid.SelectedIndex;
            display(dataGrid.SelectedIndex);
        }

        /// <summary>
        /// Validate statistic range inputs, allows only 2 decimal digit input.
        /// </summary>
        private void DecimalValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Judged on the text the box would hold; a trailing "." may stand while typing.
            Regex regex = new Regex("^[0-9]+([.][0-9]{0,2})?$");
            // The typed text is appended at the end whatever the caret position: "12.3" plus "4"
            // passes, while "12.34" plus "5" and any minus sign are refused.
            e.Handled = !regex.IsMatch((sender as TextBox).Text + e.Text);
        }

        /// <summary>
        /// Handle statistics CH radiobutton selection
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton cb = sender as RadioButton;
            // Only the button named rbCh2 selects channel 2; any other radio button using this
            // handler selects channel 1.
            _statCh2Selected = cb.Name.Equals("rbCh2");
        }

        /// <summary>
        /// Calculates statistics of the selected measurement's device and test mode, and shows the report.
        /// </summary>
        private void buttonStatCalc_Click(object sender, RoutedEventArgs e)
        {
            // Statistics need at least one loaded measurement, because they start from the current
            // row.
            if (_Measures.Count == 0)
            {
                MessageBox.Show("No measurement loaded.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Both limits must parse with the dot-decimal format; if either fails, the handler
            // stops before any statistics are calculated.
            if (!double.TryParse(tbLsl.Text, NumberStyles.Float, format, out _statLsl) || !double.TryParse(tbUsl.Text, NumberStyles.Float, format, out _statUsl))
            {
                MessageBox.Show("Give the lower and the upper limit.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            _statDev = _Measures[_rowId].device;
            _statMode = _Measures[_rowId].mode;
            // The set always includes the current measurement, so calcStat never gets an empty
            // list from here.
            _statMeasures = _Measures.Where(x => x.device.Equals(_statDev) && x.mode.Equals(_statMode)).ToList();
            // Channel 2 statistics need every measurement in the set to report channel "2".
            if (_statCh2Selected && _statMeasures.Any(x => !x.channel.Equals("2")))
            {
                MessageBox.Show("The selected measurements have no channel 2.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            calcStat(_statMeasures);
            // Each calculation writes a new temporary file, which the text box here and the print
            // button read.
            _tempFile = CreateTmpFile();
            printCalculatedRep(_tempFile, _statMeasures);
            tbStat.Text = File.ReadAllText(_tempFile);
        }

        /// <summary>
        /// Prints the statistics report page.
        /// </summary>
        private void buttonStatPrnt_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();

            if (printDialog.ShowDialog() == true)
            {
                var document = new FixedDocument();
                document.DocumentPaginator.PageSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
                // Uses _tempFile and _statMeasures from the last calculation together with the
                // current channel choice.
                var myPage = MyPrint.printReport(_tempFile, _statMeasures, _statCh2Selected, printDialog, document, tbStat, _path);
                PageContent Page = new PageContent();
                ((System.Windows.Markup.IAddChild)Page).AddChild(myPage);
                document.Pages.Add(Page);
                printDialog.PrintDocument(document.DocumentPaginator, "Statistics_" + _statDev);
            }
        }

        /// <summary>
        /// Gets all measures from Measures.xml.
        /// Adds pertinent items to listView and colors items depanding on range.
        ///  </summary>
        public void getDevices(List<ReadedData> Measures)
        {
            // Enables the data view controls before the grid is filled.
            enableControlls();
            _Measures = Measures;
            List<gridList> list = new List<gridList>();
            // Loops over rowNumber entries, not Measures.Count, so rowNumber must already hold the
            // number of measurements and may not exceed the list.
            for (int i = 0; i < rowNumber; i++)
            {
                string max1 = _Measures[i].max1;
                string max1full = max1 + " " + _Measures[i].unit;

                string max2 = "";
                string max2unit = "";
                string max2full = "";
                // Second maximum values apply only in Double Peaks mode and are left blank
                // otherwise.
                if (_Measures[i].mode.Equals("Double Peaks"))
                {
                    max2 = _Measures[i].max2;
                    max2unit = _Measures[i].unit;
                    max2full = max2 + " " + _Measures[i].unit;
                }

                string max1_2 = "";
                string unit2 = "";
                // Channel 2 values are shown only when the measurement reports channel "2".
                if (_Measures[i].channel.Equals("2"))
                {
                    max1_2 = _Measures[i].max1_2;
                    unit2 = _Measures[i].unit2;
                }

                string max2_2 = "";
                string unit2_2 = "";
                if (_Measures[i].channel.Equals("2") && _Measures[i].mode.Equals("Double Peaks"))
                {
                    max2_2 = _Measures[i].max2_2;
                    unit2_2 = _Measures[i].unit2;
                }
                Brush bgcolor = Brushes.Transparent;

                double lowerD = 0;
                double upperD = 0;
                double max1D = 0;

                // Any parse failure leaves the row uncoloured, because the colour is chosen only
                // after all three values have parsed.
                try
                {
                    lowerD = Double.Parse(_Measures[i].lower, CultureInfo.InvariantCulture);
                    upperD = Double.Parse(_Measures[i].upper, CultureInfo.InvariantCulture);
                    max1D = Double.Parse(_Measures[i].max1, CultureInfo.InvariantCulture);
                    // Rows are coloured only when both limits are positive: |max1| above upper is
                    // red, below lower blue, otherwise green. With lower 10, upper 20 and max1 -25
                    // the row is red, since the absolute value 25 is compared.
                    if (lowerD > 0 && upperD > 0)
                    {
                        if (Math.Abs(max1D) > upperD)
                        {
                            bgcolor = RedColour;
                        }
                        else if (Math.Abs(max1D) < lowerD)
                        {
                            bgcolor = BlueColour;
                        }
                        else
                        {
                            bgcolor = GreenColour;
                        }
                    }
                }
                catch
                {
                    //Parse error
                }



                list.Add(new gridList
                {
                    Id = _Measures[i]._id,
                    Date = _Measures[i].date,
                    Comment = _Measures[i].comment,
                    Device = _Measures[i].device,
                    Test_mode = _Measures[i].mode,
                    Freq = _Measures[i].freq + " Hz",
                    Max1_1 = max1,
                    Max2_1 = max2,
                    Max1_2 = max1_2,
                    Max2_2 = max2_2,
                    Unit1 = _Measures[i].unit,
                    Unit2 = max2unit,
                    Unit1_2 = unit2,
                    Unit2_2 = unit2_2,
                    CalDate = _Measures[i].cal_date,
                    SetDate = _Measures[i].set_date,
                    Max1 = max1full,
                    Pos1 = _Measures[i].pos1 + " " + _Measures[i].pos1unit,
                    Max2 = max2full,
                    Pos2 = _Measures[i].pos2 + " " + _Measures[i].pos2unit,
                    Speed = _Measures[i].speed,
                    BackGroundColor = bgcolor,
                    Upper = _Measures[i].upper,
                    Lower = _Measures[i].lower
                });
            }

            // Selecting row 0 raises SelectionChanged, which displays the first measurement.
            dataGrid.ItemsSource = list;
            _rowId = 0;
            dataGrid.SelectedIndex = 0;


        }

        /// <summary>
        /// Enables diagram and data view form USB input
        /// </summary>
        public void enableControlls()
        {
            littleBigGrid.IsEnabled = true;
            menuExp.IsEnabled = true;
            btnPrint.IsEnabled = true;
        }


        /// <summary>
        /// Load diagram and data view
        /// </summary>
        public void display(int rowid)
        {
            //Information view
            labelid.Content = "ID:  " + _Measures[rowid]._id;
            labeldate.Content = _Measures[rowid].date;
            labelcomment.Content = "Comment:  " + _Measures[rowid].comment;
            labelmode.Content = "Mode:  " + _Measures[rowid].mode;
            labeldevice.Content = _Measures[rowid].device;
            labelcaldate_text.Content = _Measures[rowid].cal_date;
            labelsetdate_text.Content = _Measures[rowid].set_date;

            //Diagram view
            //Reset diagram
            SeriesCollection.Clear();
            ZoomingMode = ZoomingOptions.X;
            hover = false;
            // NaN removes any fixed axis limit left from the previous measurement or from zooming,
            // before new limits are set below.
            Chart.AxisX[0].MinValue = double.NaN;
            Chart.AxisX[0].MaxValue = double.NaN;
            Chart.AxisY[0].MinValue = double.NaN;
            Chart.AxisY[0].MaxValue = double.NaN;
            Chart.AxisY[1].MinValue = double.NaN;
            Chart.AxisY[1].MaxValue = double.NaN;

            //Top measure display reset
            maxesGrid.Children.Remove(label_unit1);
            // Labels are taken out and put back with a span of 2, so with one channel they fill
            // both columns; the channel 2 branch narrows them to 1.
            Grid.SetColumnSpan(label_unit1, 2);
            maxesGrid.Children.Add(label_unit1);
            maxesGrid.Children.Remove(label_max1_1);
            Grid.SetColumnSpan(label_max1_1, 2);
            maxesGrid.Children.Add(label_max1_1);
            maxesGrid.Children.Remove(label_max2_1);
            Grid.SetColumnSpan(label_max2_1, 2);
            maxesGrid.Children.Add(label_max2_1);

            //Top measure display fill
            label_unit1.Content = _Measures[rowid].unit;
            label_max1_1.Content = _Measures[rowid].max1;
            label_max1_1.Background = Brushes.Transparent;
            label_max2_1.Content = _Measures[rowid].max2;
            label_max2_1.Background = Brushes.Transparent;
            // A limit that fails to parse stays 0, which turns off both the colouring and that
            // limit's line.
            double upperD = 0;
            double lowerD = 0;
            try
            {
                lowerD = Double.Parse(_Measures[rowid].lower, CultureInfo.InvariantCulture);
            }
            catch
            {
                //Parse error
            }
            try
            {
                upperD = Double.Parse(_Measures[rowid].upper, CultureInfo.InvariantCulture);
            }
            catch
            {
                //Parse error
            }

            double newNumber;
            if (upperD > 0 && lowerD > 0)
            {
                // Same colouring rule as getDevices, applied to the large max label.
                newNumber = Double.Parse(_Measures[rowid].max1, CultureInfo.InvariantCulture);
                if (Math.Abs(newNumber) > upperD)
                {
                    label_max1_1.Background = RedColour;
                }
                else if (Math.Abs(newNumber) < lowerD)
                {
                    label_max1_1.Background = BlueColour;
                }
                else
                {
                    label_max1_1.Background = GreenColour;
                }
            }

            // data is a bracketed comma list such as "[1.5,-2,0]", split into one string per
            // sample.
            string[] tosplit = _Measures[rowid].data.Replace("[", "").Replace("]", "").Split(',');
            GearedValues<double> values = new GearedValues<double>();
            GearedValues<double> values2 = new GearedValues<double>();
            for (int i = 0; i < tosplit.Length; i++)
            {
                // Each sample goes through LoadfromXMl.CutNumber with the format string for the
                // unit before it is parsed with format.
                tosplit[i] = LoadfromXMl.CutNumber(tosplit[i], LoadfromXMl.GetFormatString(_Measures[rowid].unit), format);

                newNumber = Double.Parse(tosplit[i], format);
                // Samples are split by sign into two series of equal length. A zero or positive
                // value goes to values2 (Application Torque) with 0 in values; a negative one goes
                // to values (Release Torque) as its absolute value. For "[1.5,-2]", values gets 0,
                // 2 and values2 gets 1.5, 0.
                if (newNumber >= 0.00)
                {
                    values2.Add(newNumber);
                    values.Add(0);
                }
                else
                {
                    values.Add(-1 * newNumber);
                    values2.Add(0);
                }
            }

            SeriesCollection.Add(series1 = new LineSeries
            {
                Title = "Release Torque",
                Values = values,
                LineSmoothness = 0,
                StrokeThickness = 2,
                Stroke = Brushes.Green,
                Fill = Brushes.Transparent,
                PointGeometry = null
            });

            SeriesCollection.Add(series1 = new LineSeries
            {
                Title = "Application Torque",
                Values = values2,
                LineSmoothness = 0,
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                Fill = Brushes.Transparent,
                PointGeometry = null
            });
            Chart.Visibility = Visibility.Visible;
            Unit1_text = _Measures[rowid].unit;
            axis1.Title = _Measures[rowid].unit;
            axis2.Title = "";
            X_ax_Res = 1;
            try
            {
                // X_ax_Res becomes the sample period used by Xformat, so 200 Hz gives 0.005 s per
                // point; if freq does not parse, it stays 1 and the labels count samples.
                X_ax_Res = 1 / double.Parse(_Measures[rowid].freq, CultureInfo.InvariantCulture);
            }
            catch { }
            XaxisFormatter = Xformat;
            double ymax = 0;
            // The Y axis top follows the larger absolute maximum, and an empty max2 counts as 0.
            double max1 = double.Parse(_Measures[rowid].max1, format);
            double max2 = !_Measures[rowid].max2.Equals("") ? double.Parse(_Measures[rowid].max2, format) : 0;
            if (Math.Abs(max1) > Math.Abs(max2))
            {
                ymax = Math.Abs(max1);
            }
            else
            {
                ymax = Math.Abs(max2);
            }
            // A stored positive ymax takes precedence; otherwise the top is 10 % above the rounded
            // maximum, for example max1 -12.3 gives 12.3 * 1.1, about 13.53.
            if (double.Parse(_Measures[rowid].ymax, CultureInfo.InvariantCulture) > 0)
            {
                axis1.MaxValue = Math.Round(double.Parse(_Measures[rowid].ymax, CultureInfo.InvariantCulture), 2);
            }
            else
            {
                axis1.MaxValue = Math.Round(ymax, 2) * 1.1f;
            }
            // Y starts at 0 because both torque series hold absolute values; the X axis opens on
            // samples 0 to 1200.
            axis1.MinValue = 0;
            axisx.MinValue = 0;
            axisx.MaxValue = 1200;
            try
            {
                // Limit lines from the previous measurement are removed before the new ones are
                // added.
                axis1.Sections.Clear();
            }
            catch { }
            // A thick black line marks zero, and blue and red lines mark the lower and upper
            // limits when they are positive.
            axis1.Sections.Add(new AxisSection { Value = 0, StrokeThickness = 3, Stroke = Brushes.Black });
            if (lowerD > 0)
            {
                axis1.Sections.Add(new AxisSection { Value = lowerD, StrokeThickness = 1, Stroke = BlueColour });
            }
            if (upperD > 0)
            {
                axis1.Sections.Add(new AxisSection { Value = upperD, StrokeThickness = 1, Stroke = RedColour });
            }


            // If device has 2 CH available diplay it, otherwise hide it.
            if (_Measures[rowid].channel.Equals("2"))
            {
                // With two channels the first-channel labels shrink to one column, so the channel
                // 2 labels fit beside them.
                Unit2_text = _Measures[rowid].unit2;
                //Top measure display reset
                maxesGrid.Children.Remove(label_unit1);
                Grid.SetColumnSpan(label_unit1, 1);
                maxesGrid.Children.Add(label_unit1);
                maxesGrid.Children.Remove(label_max1_1);
                Grid.SetColumnSpan(label_max1_1, 1);
                maxesGrid.Children.Add(label_max1_1);
                maxesGrid.Children.Remove(label_max2_1);
                Grid.SetColumnSpan(label_max2_1, 1);
                maxesGrid.Children.Add(label_max2_1);

                //Top measure Unit1 CH2 display fill
                label_unit2.Content = _Measures[rowid].unit2;
                Unit2_text = _Measures[rowid].unit2;
                label_max1_2.Content = _Measures[rowid].max1_2;
                label_max2_2.Content = _Measures[rowid].max2_2;

                //Diagram second Y EU and axis display limits
                tosplit = _Measures[rowid].data2.Replace("[", "").Replace("]", "").Split(',');
                GearedValues<double> values3 = new GearedValues<double>();
                for (int i = 0; i < tosplit.Length; i++)
                {
                    tosplit[i] = LoadfromXMl.CutNumber(tosplit[i], LoadfromXMl.GetFormatString(_Measures[rowid].unit2), format);
                    // Channel 2 samples are plotted with their sign, without the split used for
                    // channel 1.
                    values3.Add(double.Parse(tosplit[i], format));
                }
                // ScalesYAt = 1 puts this series on the second Y axis.
                SeriesCollection.Add(series2 = new LineSeries
                {
                    Title = "Channel 2 - " + _Measures[rowid].unit2,
                    Values = values3,
                    LineSmoothness = 0,
                    StrokeThickness = 2,
                    Stroke = Brushes.Green,
                    Fill = Brushes.Transparent,
                    ScalesYAt = 1,
                    PointGeometry = null
                });

                axis2.ShowLabels = true;
                axis2.Foreground = Brushes.Green;
                ymax = 0;
                max1 = double.Parse(_Measures[rowid].max1_2, format);
                max2 = !_Measures[rowid].max2_2.Equals("") ? double.Parse(_Measures[rowid].max2_2, format) : 0;
                if (Math.Abs(max1) > Math.Abs(max2))
                {
                    ymax = Math.Abs(max1);
                }
                else
                {
                    ymax = Math.Abs(max2);
                }
                if (double.Parse(_Measures[rowid].ymax2, CultureInfo.InvariantCulture) > 0)
                {
                    axis2.MaxValue = Math.Round(double.Parse(_Measures[rowid].ymax2, CultureInfo.InvariantCulture), 2);
                }
                else
                {
                    axis2.MaxValue = Math.Round(ymax, 2) * 1.1f;
                }
                // The second axis is symmetric around zero, since channel 2 values keep their
                // sign.
                axis2.MinValue = -axis2.MaxValue;

                //Handles the corresponding data shown in the diagram dataview
                if (_Measures[rowid].ch2selected.Equals("1"))
                {
                    // The border marks the channel the device had selected: column 2 when
                    // ch2selected is "1", column 1 otherwise.
                    maxesGrid.Children.Remove(selectedBorder);
                    Grid.SetColumn(selectedBorder, 2);
                    selectedBorder.BorderBrush = Brushes.Black;
                    maxesGrid.Children.Add(selectedBorder);
                }
                else
                {
                    maxesGrid.Children.Remove(selectedBorder);
                    Grid.SetColumn(selectedBorder, 1);
                    selectedBorder.BorderBrush = Brushes.Black;
                    maxesGrid.Children.Add(selectedBorder);
                }
                axis2.Title = _Measures[rowid].unit2;
            }
            else
            {
                // In the single-channel view the border is removed, the channel 2 labels are
                // emptied and the second axis text is hidden and painted white.
                maxesGrid.Children.Remove(selectedBorder);
                //Top measure display fill
                label_unit2.Content = "";
                label_max1_2.Content = "";
                label_max2_2.Content = "";
                axis2.ShowLabels = false;
                axis2.Foreground = Brushes.White;
            }

            //Check Double Pekas test mode data, and display it when available.
            if (!_Measures[rowid].mode.Equals("Double Peaks"))
            {
                // Outside Double Peaks mode the second-maximum row is collapsed to zero height.
                label_max2.Visibility = Visibility.Collapsed;
                label_max2_1.Visibility = Visibility.Collapsed;
                label_max2_2.Visibility = Visibility.Collapsed;
                row2.Height = new GridLength(0);
            }
            else
            {
                label_max2.Visibility = Visibility.Visible;
                label_max2_1.Visibility = Visibility.Visible;
                label_max2_2.Visibility = Visibility.Visible;
                row2.Height = new GridLength(40);
            }

            // No name means all bindings, such as the chart series and formatters, are refreshed;
            // the DataContext is then set to this window.
            OnPropertyChanged();
            this.DataContext = this;
        }

        /// <summary>
        /// Creates temporary file on drive for statistics
        /// </summary>
        private static string CreateTmpFile()
        {
            // This path is returned only when creating the temporary file fails; a leading
            // backslash refers to the root of the current drive.
            string TempFile = "\\stat.txt";
            // Create the name for the temporary file in the TEMP directory.
            try
            {
                // Creates uniqe TEMP file name
                TempFile = System.IO.Path.GetTempFileName();
                // Set file attributes to temporary.
                FileInfo fi = new FileInfo(TempFile);
                // GetTempFileName has already created the file empty; the Temporary attribute is
                // only a hint, and the file is not deleted here.
                fi.Attributes = FileAttributes.Temporary;

                Console.WriteLine("TEMP file created at: " + TempFile);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to create TEMP file or set its attributes: " + ex.Message);
            }
            return TempFile;
        }

        /// <summary>
        /// Calculates statistics abaout measures
        /// </summary>
        public void calcStat(List<ReadedData> measures)
        {
            // The counts are reset, so each run starts from zero.
            double toDouble1 = 0;
            double toDouble2 = 0;
            _statIn = 0;
            _statOver = 0;
            _statUnder = 0;
            List<double> toStat = new List<double>();
            foreach (var item in measures)
            {
                // The channel choice picks which maxima are read; only the first maximum feeds the
                // counts and the statistics.
                if (_statCh2Selected)
                {
                    toDouble1 = double.Parse(item.max1_2, format);
                    toDouble2 = !item.max2_2.Equals("") ? double.Parse(item.max2_2, format) : 0;
                }
                else
                {
                    toDouble1 = double.Parse(item.max1, format);
                    toDouble2 = !item.max2.Equals("") ? double.Parse(item.max2, format) : 0;
                }

                // The limits are inclusive, so a value equal to LSL or USL counts as in range.
                if (toDouble1 >= _statLsl && toDouble1 <= _statUsl)
                { _statIn += 1; }
                else if (toDouble1 < _statLsl)
                { _statUnder += 1; }
                else { _statOver += 1; }
                toStat.Add(toDouble1);
            }

            // Population statistics, with the mean rounded to three places before the deviation is
            // taken. Cpk is the smaller distance from the mean to a limit in units of 3 sigma. For
            // 10, 12 and 14 with limits 8 and 16: mean 12, deviation sqrt(8 / 3) rounded to 1.633,
            // Cpk 4 / 4.899, rounded to 0.816493.
            _statAverage = Math.Round(toStat.Average(), 3);
            double sumOfSquaresOfDifferences = toStat.Select(val => (val - _statAverage) * (val - _statAverage)).Sum();
            _statDeviation = Math.Round(Math.Sqrt(sumOfSquaresOfDifferences / toStat.Count()), 3);
            // When all values are equal the deviation is 0 and the divisions give infinity or NaN,
            // because double division by zero does not throw.
            _statCpk = Math.Round(Math.Min((_statUsl - _statAverage) / (3 * _statDeviation), (_statAverage - _statLsl) / (3 * _statDeviation)), 6);
        }

        /// <summary>
        /// Prints statistics to an earlier created TEMP file on the drive
        /// </summary>
        public void printCalculatedRep(string tmpFile, List<ReadedData> measures)
        {
            try
            {
                // Appends to the file that CreateTmpFile has just created empty, so each report
                // starts on a fresh file.
                using (StreamWriter file = File.AppendText(tmpFile))
                {
                    file.WriteLine("SmartLoadCell Test Report");
                    file.WriteLine(_statDev + "\n");
                    // Reads the first and the last measurement, so the list must not be empty;
                    // they come in the order of _Measures.
                    file.WriteLine("Calibration date:\t" + measures[0].cal_date);
                    file.WriteLine("First test: \t" + measures[0].date + "\t[" + measures[0]._id + "]");
                    file.WriteLine("Last test: \t" + measures[measures.Count() - 1].date + "\t[" + measures[measures.Count() - 1]._id + "]\n");
                    file.WriteLine("PARAMETERS:");
                    file.WriteLine("Test mode:\t" + _statMode);
                    if (_statCh2Selected)
                    {
                        file.WriteLine("Channel:\t\t2");
                        file.WriteLine("Unit:\t\t" + measures[0].unit2 + "\n");
                    }
                    else
                    {
                        file.WriteLine("Channel:\t\t1");
                        file.WriteLine("Unit:\t\t" + measures[0].unit + "\n");
                    }
                    file.WriteLine("STATISTICS:");
                    file.WriteLine("Total samples:\t" + measures.Count());
                    // Replace(',', '.') forces a dot even when the current culture uses a decimal
                    // comma.
                    file.WriteLine("Range:\t\t" + _statLsl.ToString().Replace(',', '.') + " - " + _statUsl.ToString().Replace(',', '.'));
                    file.WriteLine("In range:\t\t" + _statIn);
                    file.WriteLine("Over range:\t" + _statOver);
                    file.WriteLine("Under range:\t" + _statUnder);
                    foreach (var item in measures)
                    {
                        if (_statCh2Selected)
                        {
                            file.WriteLine("Maximum:\t" + (Math.Round(double.Parse(item.max1_2, format), 3)).ToString().Replace(',', '.'));
                        }
                        else
                        {
                            file.WriteLine("Maximum:\t" + (Math.Round(double.Parse(item.max1, format), 3)).ToString().Replace(',', '.'));
                        }
                    }
                    file.WriteLine("Average:\t\t" + _statAverage.ToString().Replace(',', '.'));
                    file.WriteLine("Deviation:\t" + _statDeviation.ToString().Replace(',', '.'));
                    file.WriteLine("Cpk:\t\t" + _statCpk.ToString().Replace(',', '.') + "\n");
                    file.WriteLine("RESULTS:");
                    int i = 1;
                    foreach (var item in measures)
                    {
                        if (_statCh2Selected)
                        {
                            // Each result line shows the index, the id and both maxima with three
                            // decimals; a missing second maximum is printed as 0.000.
                            file.WriteLine("  " + i + ":\t" + item._id + "\t" + (string.Format("{0:0.000}", Math.Round(double.Parse(item.max1_2, format), 3))).Replace(',', '.') + "\t" + (string.Format("{0:0.000}", Math.Round(!item.max2_2.Equals("") ? double.Parse(item.max2_2, format) : 0, 3))).Replace(',', '.'));
                            i++;
                        }
                        else
                        {
                            file.WriteLine("  " + i + ":\t" + item._id + "\t" + (string.Format("{0:0.000}", Math.Round(double.Parse(item.max1, format), 3))).Replace(',', '.') + "\t" + (string.Format("{0:0.000}", Math.Round(!item.max2.Equals("") ? double.Parse(item.max2, format) : 0, 3))).Replace(',', '.'));
                            i++;
                        }

                    }
                    file.Flush();
                    file.Close();
                }
                System.Console.WriteLine("TEMP file updated.");
            }
            catch (Exception e)
            {
                // Write errors are only logged, so the text box may show a partial or empty
                // report.
                System.Console.WriteLine("Error writing to TEMP file: " + e.Message);
            }

        }

        /// <summary>
        /// Data export to .csv file
        /// </summary>
        public void exportData(SaveFileDialog saveFileDialog)
        {
            string line;

            // The header uses the same delimiter as the rows; File.WriteAllText replaces any
            // existing file with it.
            string ToWrite = "Device" + Settings.CSVdelimeter +
                             "Date" + Settings.CSVdelimeter + "ID" + Settings.CSVdelimeter +
                             "Test mode" + Settings.CSVdelimeter + "Release speed" + Settings.CSVdelimeter +
                             "Max1" + Settings.CSVdelimeter + "unit" + Settings.CSVdelimeter + "Pos1" + Settings.CSVdelimeter + "unit" + Settings.CSVdelimeter +
                             "Max2" + Settings.CSVdelimeter + "unit" + Settings.CSVdelimeter + "Pos2" + Settings.CSVdelimeter + "unit" + Settings.CSVdelimeter +
                             "Comment" + Settings.CSVdelimeter + "Calibration verified" + Settings.CSVdelimeter + "Calibration adjusted\r\n";

            try
            {
                File.WriteAllText(saveFileDialog.FileName, ToWrite, Encoding.UTF8);
            }
            catch
            {
                // If the header cannot be written, no rows are tried.
                MessageBox.Show("File acces error!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            for (int i = 0; i < _Measures.Count; i++)
            {
                // Values are written as stored, without quoting.
                line = _Measures[i].device + Settings.CSVdelimeter + _Measures[i].date + Settings.CSVdelimeter +
                       _Measures[i]._id + Settings.CSVdelimeter + _Measures[i].mode + Settings.CSVdelimeter + _Measures[i].speed + Settings.CSVdelimeter +
                       _Measures[i].max1 + Settings.CSVdelimeter + _Measures[i].unit + Settings.CSVdelimeter + _Measures[i].pos1 + Settings.CSVdelimeter + _Measures[i].pos1unit + Settings.CSVdelimeter +
                       _Measures[i].max2 + Settings.CSVdelimeter;
                // The unit after Max2 is written only when max2 has more than one character, so an
                // empty max2 leaves its unit column empty.
                if (_Measures[i].max2.Length > 1)
                {
                    line += _Measures[i].unit;
                }
                line += Settings.CSVdelimeter +
                        _Measures[i].pos2 + Settings.CSVdelimeter + _Measures[i].pos2unit + Settings.CSVdelimeter +
                        _Measures[i].comment + Settings.CSVdelimeter + _Measures[i].cal_date + Settings.CSVdelimeter + _Measures[i].set_date + "\r\n";
                // Each row is appended separately, opening and closing the file once per row.
                File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);
            }
            MessageBox.Show("Exported", "Export");
            try
            {
                // Opens the result in the program associated with .csv.
                Process.Start(saveFileDialog.FileName);
            }
            catch
            {
                //OK: No application is associated with 'csv' file extension.
            }
        }

        /// <summary>
        /// Data point export to .csv file
        /// </summary>
        private void exportDataPoints(ReadedData dev, SaveFileDialog saveFileDialog)
        {
            string line;

            string ToWrite = "Device" + Settings.CSVdelimeter +
                             "Date" + Settings.CSVdelimeter + "ID" + Settings.CSVdelimeter +
                             "Test mode" + Settings.CSVdelimeter + "Release speed" + Settings.CSVdelimeter +
                             "Max1" + Settings.CSVdelimeter + "unit" + Settings.CSVdelimeter + "Pos1" + Settings.CSVdelimeter + "unit" + Settings.CSVdelimeter +
                             "Max2" + Settings.CSVdelimeter + "unit" + Settings.CSVdelimeter + "Pos2" + Settings.CSVdelimeter + "unit" + Settings.CSVdelimeter +
                             "Comment" + Settings.CSVdelimeter + "Calibration verified" + Settings.CSVdelimeter + "Calibration adjusted\r\n";

            try
            {
                File.WriteAllText(saveFileDialog.FileName, ToWrite, Encoding.UTF8);
            }
            catch
            {
                MessageBox.Show("File acces error!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Same columns as exportData, for this single measurement.
            line = dev.device + Settings.CSVdelimeter + dev.date + Settings.CSVdelimeter +
                    dev._id + Settings.CSVdelimeter + dev.mode + Settings.CSVdelimeter + dev.speed + Settings.CSVdelimeter +
                    dev.max1 + Settings.CSVdelimeter + dev.unit + Settings.CSVdelimeter + dev.pos1 + Settings.CSVdelimeter + dev.pos1unit + Settings.CSVdelimeter +
                    dev.max2 + Settings.CSVdelimeter;
            if (dev.max2.Length > 1)
            {
                line += dev.unit;
            }
            line += Settings.CSVdelimeter +
                    dev.pos2 + Settings.CSVdelimeter + dev.pos2unit + Settings.CSVdelimeter +
                    dev.comment + Settings.CSVdelimeter + dev.cal_date + Settings.CSVdelimeter + dev.set_date + "\r\n";
            File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);
            // The stored sample strings are written as they are once the brackets are stripped,
            // without the CutNumber step that display uses.
            string[] tosplit = dev.data.Replace("[", "").Replace("]", "").Split(',');
            line = "\r\nDiagram datas\r\nsec" + Settings.CSVdelimeter + "value\r\n";

            File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);
            // freq is parsed with the dot format and lastX as an integer; a value that does not
            // parse throws out of this handler.
            double freq = double.Parse(dev.freq, format);
            int start_number = int.Parse(dev.lastX);
            // With 5000 or more samples the time column is shifted by lastX: time = (i + lastX -
            // 5000) / freq. With lastX 7000 at 100 Hz, the first row is at 20 s.
            if (tosplit.Length >= 5000)
            {
                for (int i = 0; i < tosplit.Length; i++)
                {
                    string freqString = ((i + (start_number - 5000)) / freq).ToString(format);
                    line = freqString + Settings.CSVdelimeter + tosplit[i] + "\r\n";
                    File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);
                }
            }
            else
            {
                for (int i = 0; i < tosplit.Length; i++)
                {
                    // Shorter records start at 0 s, so sample 50 at 100 Hz is at 0.5 s.
                    string freqString = (i / freq).ToString(format);
                    line = freqString + Settings.CSVdelimeter + tosplit[i] + "\r\n";
                    File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);
                }
            }
            MessageBox.Show("Exported", "Export");
            try
            {
                Process.Start(saveFileDialog.FileName);
            }
            catch
            {
                //OK: No application is associated with 'csv' file extension.
            }
        }

        /// <summary>
        /// Shows the measurement of the newly selected row in Data view
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores -1 and any index at or past rowNumber before display indexes _Measures.
            if (dataGrid.SelectedIndex >= rowNumber || dataGrid.SelectedIndex < 0)
                return;
            _rowId = dataGrid.SelectedIndex;
            display(dataGrid.SelectedIndex);
        }
    }
}
