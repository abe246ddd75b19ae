/*
 * Builds WPF FixedPage objects for printing a measurement report. printMeasure lays out one page
 * using the caller's FixedDocument page size. The page has a title, a snapshot of an on-screen
 * chart made by ConvertUIElementToImage, two label/value tables filled from a ReadedData record,
 * and a footer with a signature line, file path, software version and logo. printReport returns a
 * page carrying only that footer. Neither method adds its page to the document; that is left to
 * the caller. Blocks are placed by fixed left and top margins in device-independent units of 1/96
 * inch, and the footer rows end at 1050, so the page must be at least that tall (letter is 1056).
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace elvito
{
    /// <summary>
    /// Holds only static page builders and keeps no state between calls, so pages can be built in
    /// any order.
    /// </summary>
    class MyPrint
    {
        /// <summary>
        /// The private constructor keeps callers from creating instances, since every member is
        /// static.
        /// </summary>
        private MyPrint() { }

        /// <summary>
        /// Returns a new page sized to the document's paginator page size and filled with the
        /// report for one measurement; the document is only read for its size. The chart grid must
        /// already be laid out on screen, because its ActualWidth and ActualHeight drive the
        /// snapshot. Children go onto a FixedPage, which does no flow layout, so each block's
        /// vertical place comes from its top margin alone.
        /// </summary>
        public static System.Windows.Documents.FixedPage printMeasure(
            System.Windows.Controls.PrintDialog pd, 
            ReadedData measure, System.Windows.Documents.FixedDocument document, int _rowId, System.Windows.Controls.Grid chartGrid, string filepath)
        {

        FixedPage fixedPage = new FixedPage();

        // Reading the paginator's PageSize makes the page follow whatever size the caller set on
        // the document, for example from the chosen printer.
        fixedPage.Width = document.DocumentPaginator.PageSize.Width;
        fixedPage.Height = document.DocumentPaginator.PageSize.Height;

        Grid grid = new Grid();
        // add a margin to the grid to simulate the printer's hard margin
        grid.Margin = new Thickness(48);
        // Subtracting 96 leaves the width between the two 48-unit side margins. On a letter page
        // 816 wide that gives 720, the same width used for the chart and every table below.
        grid.Width = fixedPage.Width - 96;
        grid.HorizontalAlignment = HorizontalAlignment.Center;
        grid.VerticalAlignment = VerticalAlignment.Center;
        ColumnDefinition firstColumn = new ColumnDefinition();
        grid.ColumnDefinitions.Add(firstColumn);

        RowDefinition first = new RowDefinition();
        // A single 45-unit row holds the title, so centring the text in it puts it about 70 units
        // below the page top.
        first.Height = new GridLength(45);
        grid.RowDefinitions.Add(first);


        TextBlock title = new TextBlock();
        title.Text = "ST-M3 Test Report";
        title.FontSize = 20;
        title.TextAlignment = TextAlignment.Center;
        title.Foreground = new SolidColorBrush(Colors.Black);
        title.FontWeight = FontWeights.Bold;
        title.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(title, 0);
        System.Windows.Controls.Grid.SetColumn(title, 0);
        grid.Children.Add(title);

        fixedPage.Children.Add(grid);

        // The chart is already scaled and placed and, positioned according to the chartGrid container margin 
        Image chartImage = ConvertUIElementToImage(chartGrid, fixedPage.Width - 96);
        // The top margin of 144 puts the chart below the title band. The image is pageWidth wide
        // and pageWidth divided by the chart's aspect ratio tall, so a 2:1 chart on a 720-wide
        // content area is 360 units high.
        chartImage.Margin = new Thickness(48, 144, 48, 48);

        fixedPage.Children.Add(chartImage);

        Grid measureGrid = new Grid();
        // The value table starts 650 units down, right under the data table, which begins at 475
        // and has seven 25-unit rows ending at 650.
        measureGrid.Margin = new Thickness(48, 650, 48, 0);
        measureGrid.Width = fixedPage.Width - 96;
        measureGrid.HorizontalAlignment = HorizontalAlignment.Left;
        measureGrid.VerticalAlignment = VerticalAlignment.Center;
        measureGrid.ShowGridLines = false;

        ColumnDefinition fc1 = new ColumnDefinition();
        // Columns are 192 for the label, 96 for the first value and the rest of the content width
        // for the second value; with 720 available, the last star column gets 432.
        fc1.Width = new GridLength(192);

        ColumnDefinition sc1 = new ColumnDefinition();
        sc1.Width = new GridLength(96);

        ColumnDefinition tc1 = new ColumnDefinition();


        measureGrid.ColumnDefinitions.Add(fc1);
        measureGrid.ColumnDefinitions.Add(sc1);
        measureGrid.ColumnDefinitions.Add(tc1);

        // Three fixed rows: a header with the two units, then the Max 1 and Max 2 rows.
        for (int i = 0; i < 3; ++i)
        {
            RowDefinition R = new RowDefinition();
            R.Height = new GridLength(25);
            measureGrid.RowDefinitions.Add(R);
        }

        // Every cell on this page repeats the same size 14, bold, black settings, so a change of
        // look has to be made in each TextBlock separately.
        TextBlock tm = new TextBlock();
        tm.Text = "Unit";
        tm.FontSize = 14;
        tm.FontWeight = FontWeights.Bold;
        tm.Foreground = new SolidColorBrush(Colors.Black);
        tm.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(tm, 0);
        System.Windows.Controls.Grid.SetColumn(tm, 0);

        TextBlock tm1 = new TextBlock();
        // The second and third columns show paired fields of the record (unit and unit2 here,
        // max1/max1_2 and max2/max2_2 below), so each value lines up under its own unit.
        tm1.Text = measure.unit;
        tm1.FontSize = 14;
        tm1.FontWeight = FontWeights.Bold;
        tm1.Foreground = new SolidColorBrush(Colors.Black);
        tm1.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(tm1, 0);
        System.Windows.Controls.Grid.SetColumn(tm1, 1);

        TextBlock tm2 = new TextBlock();
        tm2.Text = measure.unit2;
        tm2.FontSize = 14;
        tm2.FontWeight = FontWeights.Bold;
        tm2.Foreground = new SolidColorBrush(Colors.Black);
        tm2.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(tm2, 0);
        System.Windows.Controls.Grid.SetColumn(tm2, 2);

        measureGrid.Children.Add(tm);
        measureGrid.Children.Add(tm1);
        measureGrid.Children.Add(tm2);

        TextBlock tm3 = new TextBlock();
        tm3.Text = "Max 1:";
        tm3.FontSize = 14;
        tm3.FontWeight = FontWeights.Bold;
        tm3.Foreground = new SolidColorBrush(Colors.Black);
        tm3.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(tm3, 1);
        System.Windows.Controls.Grid.SetColumn(tm3, 0);

        TextBlock tm4 = new TextBlock();
        tm4.Text = measure.max1;
        tm4.FontSize = 14;
        tm4.FontWeight = FontWeights.Bold;
        tm4.Foreground = new SolidColorBrush(Colors.Black);
        tm4.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(tm4, 1);
        System.Windows.Controls.Grid.SetColumn(tm4, 1);

        TextBlock tm5 = new TextBlock();
        tm5.Text = measure.max1_2;
        tm5.FontSize = 14;
        tm5.FontWeight = FontWeights.Bold;
        tm5.Foreground = new SolidColorBrush(Colors.Black);
        tm5.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(tm5, 1);
        System.Windows.Controls.Grid.SetColumn(tm5, 2);


        TextBlock tm6 = new TextBlock();
        tm6.Text = "Max 2:";
        tm6.FontSize = 14;
        tm6.FontWeight = FontWeights.Bold;
        tm6.Foreground = new SolidColorBrush(Colors.Black);
        tm6.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(tm6, 2);
        System.Windows.Controls.Grid.SetColumn(tm6, 0);

        TextBlock tm7 = new TextBlock();
        tm7.Text = measure.max2;
        tm7.FontSize = 14;
        tm7.FontWeight = FontWeights.Bold;
        tm7.Foreground = new SolidColorBrush(Colors.Black);
        tm7.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(tm7, 2);
        System.Windows.Controls.Grid.SetColumn(tm7, 1);


        TextBlock tm8 = new TextBlock();
        tm8.Text = measure.max2_2;
        tm8.FontSize = 14;
        tm8.FontWeight = FontWeights.Bold;
        tm8.Foreground = new SolidColorBrush(Colors.Black);
        tm8.VerticalAlignment = VerticalAlignment.Center;
        System.Windows.Controls.Grid.SetRow(tm8, 2);
        System.Windows.Controls.Grid.SetColumn(tm8, 2);



        measureGrid.Children.Add(tm3);
        measureGrid.Children.Add(tm4);
        measureGrid.Children.Add(tm5);
        measureGrid.Children.Add(tm6);
        measureGrid.Children.Add(tm7);
        measureGrid.Children.Add(tm8);

        // measureGrid is added before dataGrid but sits lower on the page; child order on a
        // FixedPage only sets drawing order, not position.
        fixedPage.Children.Add(measureGrid);

        Grid dataGrid = new Grid();
        // Seven 25-unit rows from 475 reach 650, where measureGrid begins, so adding a row here
        // means moving measureGrid down by 25 as well.
        dataGrid.Margin = new Thickness(48, 475, 48, 0);
        dataGrid.Width = fixedPage.Width - 96;
        dataGrid.HorizontalAlignment = HorizontalAlignment.Left;
        dataGrid.VerticalAlignment = VerticalAlignment.Center;
        dataGrid.ShowGridLines = false;

        ColumnDefinition fc = new ColumnDefinition();
        // This label column matches the 192-unit label column of measureGrid, so the values in
        // both tables start at the same horizontal position.
        fc.Width = new GridLength(192);

        ColumnDefinition sc = new ColumnDefinition();

        dataGrid.ColumnDefinitions.Add(fc);
        dataGrid.ColumnDefinitions.Add(sc);


        // One row per label/value pair below: Id, Date, Comment, Frequency, Calibration date, Mode
        // and Device, in row indexes 0 to 6.
        for (int i = 0; i < 7; ++i)
        {
            RowDefinition R = new RowDefinition();
            R.Height = new GridLength(25);
            dataGrid.RowDefinitions.Add(R);
        }

        TextBlock t1 = new TextBlock();
        t1.FontSize = 14;
        t1.FontWeight = FontWeights.Bold;
        t1.Foreground = new SolidColorBrush(Colors.Black);
        t1.VerticalAlignment = VerticalAlignment.Center;

        t1.Text = "Id:";

        System.Windows.Controls.Grid.SetRow(t1, 0);
        System.Windows.Controls.Grid.SetColumn(t1, 0);

        dataGrid.Children.Add(t1);

        TextBlock m5 = new TextBlock();
        m5.FontSize = 14;
        m5.FontWeight = FontWeights.Bold;
        m5.Foreground = new SolidColorBrush(Colors.Black);
        m5.VerticalAlignment = VerticalAlignment.Center;

        // Values are copied as strings straight from the ReadedData fields with no formatting, so
        // dates and numbers print exactly as the record holds them.
        m5.Text = measure._id;

        System.Windows.Controls.Grid.SetRow(m5, 0);
        System.Windows.Controls.Grid.SetColumn(m5, 1);

        dataGrid.Children.Add(m5);

        TextBlock t2 = new TextBlock();
        t2.FontSize = 14;
        t2.FontWeight = FontWeights.Bold;

        t2.Foreground = new SolidColorBrush(Colors.Black);
        t2.VerticalAlignment = VerticalAlignment.Center;

        t2.Text = "Date:";

        System.Windows.Controls.Grid.SetRow(t2, 1);
        System.Windows.Controls.Grid.SetColumn(t2, 0);
        dataGrid.Children.Add(t2);

        TextBlock m = new TextBlock();

        m.FontSize = 14;
        m.FontWeight = FontWeights.Bold;
        m.Foreground = new SolidColorBrush(Colors.Black);
        m.VerticalAlignment = VerticalAlignment.Center;
        m.Text = measure.date;

        System.Windows.Controls.Grid.SetRow(m, 1);
        System.Windows.Controls.Grid.SetColumn(m, 1);
        dataGrid.Children.Add(m);

        TextBlock co1 = new TextBlock();
        co1.FontSize = 14;
        co1.FontWeight = FontWeights.Bold;
        co1.Foreground = new SolidColorBrush(Colors.Black);
        co1.VerticalAlignment = VerticalAlignment.Center;

        co1.Text = "Comment:";

        System.Windows.Controls.Grid.SetRow(co1, 2);
        System.Windows.Controls.Grid.SetColumn(co1, 0);

        dataGrid.Children.Add(co1);

        TextBlock co2 = new TextBlock();
        co2.FontSize = 14;
        co2.FontWeight = FontWeights.Bold;
        co2.Foreground = new SolidColorBrush(Colors.Black);
        co2.VerticalAlignment = VerticalAlignment.Center;

        // TextBlock does not wrap by default, so a long comment stays on its single 25-unit row
        // instead of growing the table.
        co2.Text = measure.comment;

        System.Windows.Controls.Grid.SetRow(co2, 2);
        System.Windows.Controls.Grid.SetColumn(co2, 1);

        dataGrid.Children.Add(co2);



        TextBlock f1 = new TextBlock();
        f1.FontSize = 14;
        f1.FontWeight = FontWeights.Bold;

        f1.Foreground = new SolidColorBrush(Colors.Black);
        f1.VerticalAlignment = VerticalAlignment.Center;

        f1.Text = "Frequency:";

        System.Windows.Controls.Grid.SetRow(f1, 3);
        System.Windows.Controls.Grid.SetColumn(f1, 0);

        dataGrid.Children.Add(f1);

        TextBlock f2 = new TextBlock();
        f2.FontSize = 14;
        f2.FontWeight = FontWeights.Bold;

        f2.Foreground = new SolidColorBrush(Colors.Black);
        f2.VerticalAlignment = VerticalAlignment.Center;

        f2.Text = measure.freq;

        System.Windows.Controls.Grid.SetRow(f2, 3);
        System.Windows.Controls.Grid.SetColumn(f2, 1);

        dataGrid.Children.Add(f2);


        TextBlock cd = new TextBlock();
        cd.FontSize = 14;
        cd.FontWeight = FontWeights.Bold;
        cd.Foreground = new SolidColorBrush(Colors.Black);
        cd.VerticalAlignment = VerticalAlignment.Center;
        cd.Text = "Calibration date:";

        System.Windows.Controls.Grid.SetRow(cd, 4);
        System.Windows.Controls.Grid.SetColumn(cd, 0);
        dataGrid.Children.Add(cd);

        TextBlock cdv = new TextBlock();
        cdv.FontSize = 14;
        cdv.FontWeight = FontWeights.Bold;
        cdv.Foreground = new SolidColorBrush(Colors.Black);
        cdv.VerticalAlignment = VerticalAlignment.Center;
        cdv.Text = measure.cal_date;

        System.Windows.Controls.Grid.SetRow(cdv, 4);
        System.Windows.Controls.Grid.SetColumn(cdv, 1);
        dataGrid.Children.Add(cdv);

        TextBlock t3 = new TextBlock();
        t3.FontSize = 14;
        t3.FontWeight = FontWeights.Bold;

        t3.Foreground = new SolidColorBrush(Colors.Black);
        t3.VerticalAlignment = VerticalAlignment.Center;

        t3.Text = "Mode:";

        System.Windows.Controls.Grid.SetRow(t3, 5);
        System.Windows.Controls.Grid.SetColumn(t3, 0);

        dataGrid.Children.Add(t3);

        TextBlock m3 = new TextBlock();

        m3.FontSize = 14;
        m3.FontWeight = FontWeights.Bold;
        m3.Foreground = new SolidColorBrush(Colors.Black);
        m3.VerticalAlignment = VerticalAlignment.Center;
        m3.Text = measure.mode;

        System.Windows.Controls.Grid.SetRow(m3, 5);
        System.Windows.Controls.Grid.SetColumn(m3, 1);
        dataGrid.Children.Add(m3);

        TextBlock t4 = new TextBlock();
        t4.FontSize = 14;
        t4.FontWeight = FontWeights.Bold;

        t4.Foreground = new SolidColorBrush(Colors.Black);
        t4.VerticalAlignment = VerticalAlignment.Center;

        t4.Text = "Device:";

        System.Windows.Controls.Grid.SetRow(t4, 6);
        System.Windows.Controls.Grid.SetColumn(t4, 0);

        dataGrid.Children.Add(t4);

        TextBlock m4 = new TextBlock();

        m4.FontSize = 14;
        m4.FontWeight = FontWeights.Bold;
        m4.Foreground = new SolidColorBrush(Colors.Black);
        m4.VerticalAlignment = VerticalAlignment.Center;
        m4.Text = measure.device;
        System.Windows.Controls.Grid.SetRow(m4, 6);
        System.Windows.Controls.Grid.SetColumn(m4, 1);
        dataGrid.Children.Add(m4);

        fixedPage.Children.Add(dataGrid);



        //create the bottom footer (signature line + file path + software version + logo)
        Grid footerGrid = new Grid();
        // Starting 950 units down, four 25-unit rows end at 1050. Because the row heights are
        // fixed, the bottom margin of 96 does not shrink them.
        footerGrid.Margin = new Thickness(48, 950, 48, 96);
        footerGrid.Width = fixedPage.Width - 96;
        footerGrid.HorizontalAlignment = HorizontalAlignment.Right;
        footerGrid.VerticalAlignment = VerticalAlignment.Center;
        footerGrid.ShowGridLines = false;

        // Two star columns split the content width evenly, 360 each on a 720-wide area: labels and
        // logo on the left, dotted line, path and version on the right.
        ColumnDefinition ftfc = new ColumnDefinition();

        ColumnDefinition ftsc = new ColumnDefinition();

        footerGrid.ColumnDefinitions.Add(ftfc);
        footerGrid.ColumnDefinitions.Add(ftsc);



        // Row 0 holds the signature label and line, row 1 is left empty as a gap, and rows 2 and 3
        // hold the file path and version beside the logo.
        RowDefinition ftfr1 = new RowDefinition();
        ftfr1.Height = new GridLength(25);

        RowDefinition ftfr2 = new RowDefinition();
        ftfr2.Height = new GridLength(25);


        RowDefinition ftfr3 = new RowDefinition();
        ftfr3.Height = new GridLength(25);

        RowDefinition ftfr4 = new RowDefinition();
        ftfr4.Height = new GridLength(25);


        footerGrid.RowDefinitions.Add(ftfr1);
        footerGrid.RowDefinitions.Add(ftfr2);
        footerGrid.RowDefinitions.Add(ftfr3);
        footerGrid.RowDefinitions.Add(ftfr4);

        TextBlock ft1 = new TextBlock();
        ft1.Text = "Measured by/ Signature:";
        ft1.FontSize = 14;
        ft1.FontWeight = FontWeights.Bold;
        ft1.Foreground = new SolidColorBrush(Colors.Black);
        ft1.VerticalAlignment = VerticalAlignment.Center;
        ft1.HorizontalAlignment = HorizontalAlignment.Left;
        System.Windows.Controls.Grid.SetRow(ft1, 0);
        System.Windows.Controls.Grid.SetColumn(ft1, 0);


        TextBlock ft2 = new TextBlock();
        // A run of dots drawn as text serves as the signature line, placed at the bottom right of
        // its cell next to the label.
        ft2.Text = "..........................................................................";
        ft2.FontSize = 14;
        ft2.FontWeight = FontWeights.Bold;
        ft2.Foreground = new SolidColorBrush(Colors.Black);
        ft2.VerticalAlignment = VerticalAlignment.Bottom;
        ft2.HorizontalAlignment = HorizontalAlignment.Right;
        System.Windows.Controls.Grid.SetRow(ft2, 0);
        System.Windows.Controls.Grid.SetColumn(ft2, 1);

        footerGrid.Children.Add(ft1);
        footerGrid.Children.Add(ft2);

        TextBlock ft6 = new TextBlock();
        // The caller's file path is printed at size 8 so a long path has a better chance of
        // fitting its half-width cell; it is not wrapped or shortened.
        ft6.Text = filepath;
        ft6.FontSize = 8;
        ft6.FontWeight = FontWeights.Normal;
        ft6.Foreground = new SolidColorBrush(Colors.Black);
        ft6.VerticalAlignment = VerticalAlignment.Bottom;
        ft6.HorizontalAlignment = HorizontalAlignment.Right;
        System.Windows.Controls.Grid.SetRow(ft6, 2);
        System.Windows.Controls.Grid.SetColumn(ft6, 1);

        TextBlock ft7 = new TextBlock();
        // MainWindow.version is read each time a page is built, so the printed version is whatever
        // that static member holds at that moment.
        ft7.Text = "Software version: " + MainWindow.version;
        ft7.FontSize = 8;
        ft7.FontWeight = FontWeights.Normal;
        ft7.Foreground = new SolidColorBrush(Colors.Black);
        ft7.VerticalAlignment = VerticalAlignment.Bottom;
        ft7.HorizontalAlignment = HorizontalAlignment.Right;
        System.Windows.Controls.Grid.SetRow(ft7, 3);
        System.Windows.Controls.Grid.SetColumn(ft7, 1);

        Image ftim = new Image();
        // The entry assembly's location is the full path of the running executable, and the folder
        // part of it is used below.
        string exePath = System.Reflection.Assembly.GetEntryAssembly().Location;
        // Everything after the last backslash is cut off and the trailing separator kept. For a
        // program at C:\app\elvito.exe, the logo is read from C:\app\ followed by the file name.
        string logoPath = exePath.Remove(exePath.LastIndexOf('\\') + 1) + "calsatix_print_logo.png";
        // An absolute file path is accepted by the Uri constructor as a file URI, which
        // BitmapImage then loads from disk.
        ftim.Source = new BitmapImage(new Uri(logoPath));

        ftim.VerticalAlignment = VerticalAlignment.Bottom;
        ftim.HorizontalAlignment = HorizontalAlignment.Left;
        System.Windows.Controls.Grid.SetRow(ftim, 2);
        System.Windows.Controls.Grid.SetColumn(ftim, 0);
        // The logo starts at row 2 so it sits beside the path and version lines rather than next
        // to the signature row.
        System.Windows.Controls.Grid.SetRowSpan(ftim, 3);

        footerGrid.Children.Add(ftim);

        footerGrid.Children.Add(ft6);
        footerGrid.Children.Add(ft7);

            fixedPage.Children.Add(footerGrid);

        return fixedPage;
        }

        /// <summary>
        /// Builds a page that holds only the footer. Its layout is the same as the footer in
        /// printMeasure except for the logo file, and the two should be changed together.
        /// </summary>
        public static FixedPage printReport(string file, 
            List<ReadedData> filteredList, bool ch2Selected, PrintDialog pd, FixedDocument document, 
            TextBlock tbStat, string filepath)
        {
            // The page takes its size from the document's paginator, as in printMeasure, and
            // carries no measurement data.
            FixedPage fixedPage = new FixedPage();

            fixedPage.Width = document.DocumentPaginator.PageSize.Width;
            fixedPage.Height = document.DocumentPaginator.PageSize.Height;


            //create the bottom footer (signature line + file path + software version + logo)
            Grid footerGrid = new Grid();
            // The footer uses the same placement as in printMeasure, rows from 950 to 1050 units,
            // so both kinds of page put the signature block at the same height.
            footerGrid.Margin = new Thickness(48, 950, 48, 96);
            footerGrid.Width = fixedPage.Width - 96;
            footerGrid.HorizontalAlignment = HorizontalAlignment.Right;
            footerGrid.VerticalAlignment = VerticalAlignment.Center;
            footerGrid.ShowGridLines = false;

            ColumnDefinition ftfc = new ColumnDefinition();

            ColumnDefinition ftsc = new ColumnDefinition();

            footerGrid.ColumnDefinitions.Add(ftfc);
            footerGrid.ColumnDefinitions.Add(ftsc);

          

            RowDefinition ftfr1 = new RowDefinition();
            ftfr1.Height = new GridLength(25);

            RowDefinition ftfr2 = new RowDefinition();
            ftfr2.Height = new GridLength(25);


            RowDefinition ftfr3 = new RowDefinition();
            ftfr3.Height = new GridLength(25);

            RowDefinition ftfr4 = new RowDefinition();
            ftfr4.Height = new GridLength(25);


            footerGrid.RowDefinitions.Add(ftfr1);
            footerGrid.RowDefinitions.Add(ftfr2);
            footerGrid.RowDefinitions.Add(ftfr3);
            footerGrid.RowDefinitions.Add(ftfr4);

            TextBlock ft1 = new TextBlock();
            ft1.Text = "Measured by/ Signature:";
            ft1.FontSize = 14;
            ft1.FontWeight = FontWeights.Bold;
            ft1.Foreground = new SolidColorBrush(Colors.Black);
            ft1.VerticalAlignment = VerticalAlignment.Center;
            ft1.HorizontalAlignment = HorizontalAlignment.Left;
            System.Windows.Controls.Grid.SetRow(ft1, 0);
            System.Windows.Controls.Grid.SetColumn(ft1, 0);


            TextBlock ft2 = new TextBlock();
            ft2.Text = "..........................................................................";
            ft2.FontSize = 14;
            ft2.FontWeight = FontWeights.Bold;
            ft2.Foreground = new SolidColorBrush(Colors.Black);
            ft2.VerticalAlignment = VerticalAlignment.Bottom;
            ft2.HorizontalAlignment = HorizontalAlignment.Right;
            System.Windows.Controls.Grid.SetRow(ft2, 0);
            System.Windows.Controls.Grid.SetColumn(ft2, 1);

            footerGrid.Children.Add(ft1);
            footerGrid.Children.Add(ft2);

            TextBlock ft6 = new TextBlock();
            ft6.Text = filepath;
            ft6.FontSize = 8;
            ft6.FontWeight = FontWeights.Normal;
            ft6.Foreground = new SolidColorBrush(Colors.Black);
            ft6.VerticalAlignment = VerticalAlignment.Bottom;
            ft6.HorizontalAlignment = HorizontalAlignment.Right;
            System.Windows.Controls.Grid.SetRow(ft6, 2);
            System.Windows.Controls.Grid.SetColumn(ft6, 1);

            TextBlock ft7 = new TextBlock();
            ft7.Text = "Software version: " + MainWindow.version;
            ft7.FontSize = 8;
            ft7.FontWeight = FontWeights.Normal;
            ft7.Foreground = new SolidColorBrush(Colors.Black);
            ft7.VerticalAlignment = VerticalAlignment.Bottom;
            ft7.HorizontalAlignment = HorizontalAlignment.Right;
            System.Windows.Controls.Grid.SetRow(ft7, 3);
            System.Windows.Controls.Grid.SetColumn(ft7, 1);

            // Path.Combine joins BaseDirectory and the file name, adding a separator only if
            // BaseDirectory lacks one.
            Image ftim = new Image();
            // As in printMeasure, the logo is looked up in the program's own folder, whatever the
            // working directory.
            ftim.Source = new BitmapImage(new Uri(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo_2_ff.png")));

            ftim.VerticalAlignment = VerticalAlignment.Bottom;
            ftim.HorizontalAlignment = HorizontalAlignment.Left;
            System.Windows.Controls.Grid.SetRow(ftim, 2);
            System.Windows.Controls.Grid.SetColumn(ftim, 0);
            System.Windows.Controls.Grid.SetRowSpan(ftim, 3);

            footerGrid.Children.Add(ftim);

            footerGrid.Children.Add(ft6);
            footerGrid.Children.Add(ft7);

            fixedPage.Children.Add(footerGrid);

            return fixedPage;
        }


        /// <summary>
        /// Renders a laid-out element into a bitmap and wraps it in a new Image that is pageWidth
        /// device-independent units wide and keeps the element's aspect ratio. ActualWidth and
        /// ActualHeight must both be nonzero, which is only true once WPF layout has run, because
        /// both are divided into below.
        /// </summary>
        public static Image ConvertUIElementToImage(FrameworkElement element, double pageWidth)
        {
            double imageWidth = element.ActualWidth;
            double imageHeight = element.ActualHeight;

            // Despite its name, scaleFactor is the aspect ratio width/height. It sets both the
            // pixel count and the DPI below; an 800 by 400 chart gives 2.
            double scaleFactor = (imageWidth / imageHeight);


            // With pageWidth W and ratio s, the bitmap is s·W by W pixels at 96·s DPI, which is W
            // by W/s in device-independent units, the same as the rectangle drawn below. For W =
            // 720 and s = 2 that is 1440 by 720 pixels at 192 DPI, or 720 by 360 units. A wide
            // chart therefore gets more pixels per unit, and a tall one (s below 1) gets fewer.
            RenderTargetBitmap bmp = new RenderTargetBitmap(
                    (int)(Math.Round(scaleFactor * pageWidth)),
                    (int)(Math.Round(scaleFactor * (pageWidth / (imageWidth / imageHeight)))),
                    scaleFactor * 96, scaleFactor * 96, PixelFormats.Default);

            DrawingVisual dv = new DrawingVisual();

            using (DrawingContext ctx = dv.RenderOpen())
            {
                // A VisualBrush paints the live element stretched to fill the rectangle, so the
                // snapshot is scaled from its on-screen size to W by W/s without laying the
                // element out again.
                VisualBrush vb = new VisualBrush(element);
                ctx.DrawRectangle(vb, null,
                    new Rect(new Point(), new Size(pageWidth, pageWidth / (imageWidth / imageHeight))));
            }

            // Rendering happens only once here, so the bitmap does not follow later changes to the
            // element.
            bmp.Render(dv);

            Image img = new Image();

            // The Image gets no explicit size, so on the page it takes the bitmap's own size in
            // units, W by W/s.
            img.Source = bmp;

            return img;
        }
    }
}
