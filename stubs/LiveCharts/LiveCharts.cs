// Stand-in for the LiveCharts.Wpf and LiveCharts.Geared chart library (a renderer), which the
// package registry here does not serve. It holds only the members that m3_daq's code and XAML
// use, keeps the values they set, and draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts
{
    /// <summary>
    /// The series a chart shows; the window clears it and adds line series.
    /// </summary>
    public class SeriesCollection : ObservableCollection<Wpf.LineSeries>
    {
    }

    public enum ZoomingOptions
    {
        X,
        Xy
    }

    public enum TooltipSelectionMode
    {
        SharedYValues
    }

    public enum LegendLocation
    {
        Top
    }

    public enum AxisPosition
    {
        LeftBottom,
        RightTop
    }
}

namespace LiveCharts.Geared
{
    /// <summary>
    /// The values of one series.
    /// </summary>
    public class GearedValues<T> : List<T>
    {
    }
}

namespace LiveCharts.Wpf
{
    /// <summary>
    /// A chart with X and Y axes. Series is bound in XAML, so it is a dependency property.
    /// </summary>
    public class CartesianChart : UserControl
    {
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register("Series", typeof(SeriesCollection), typeof(CartesianChart));

        public CartesianChart()
        {
            AxisX = new List<Axis>();
            AxisY = new List<Axis>();
            DataTooltip = new DefaultTooltip();
        }

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        public List<Axis> AxisX { get; }
        public List<Axis> AxisY { get; }
        public bool DisableAnimations { get; set; }
        public LegendLocation LegendLocation { get; set; }
        public ZoomingOptions Zoom { get; set; }
        public bool Hoverable { get; set; }
        public UserControl DataTooltip { get; set; }
    }

    /// <summary>
    /// One chart axis. LabelFormatter is bound in XAML, so it is a dependency property.
    /// </summary>
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelFormatterProperty =
            DependencyProperty.Register("LabelFormatter", typeof(Func<double, string>), typeof(Axis));

        public Axis()
        {
            MinValue = double.NaN;
            MaxValue = double.NaN;
            ShowLabels = true;
            Sections = new List<AxisSection>();
        }

        public Func<double, string> LabelFormatter
        {
            get { return (Func<double, string>)GetValue(LabelFormatterProperty); }
            set { SetValue(LabelFormatterProperty, value); }
        }

        public AxisPosition Position { get; set; }
        public string Title { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public bool ShowLabels { get; set; }
        public Brush Foreground { get; set; }
        public List<AxisSection> Sections { get; }
    }

    /// <summary>
    /// A line drawn across the chart at Value.
    /// </summary>
    public class AxisSection
    {
        public double Value { get; set; }
        public double StrokeThickness { get; set; }
        public Brush Stroke { get; set; }
    }

    /// <summary>
    /// One line of values; ScalesYAt names the Y axis it is scaled on.
    /// </summary>
    public class LineSeries
    {
        public string Title { get; set; }
        public System.Collections.IEnumerable Values { get; set; }
        public double LineSmoothness { get; set; }
        public double StrokeThickness { get; set; }
        public Brush Stroke { get; set; }
        public Brush Fill { get; set; }
        public Geometry PointGeometry { get; set; }
        public int ScalesYAt { get; set; }
    }

    /// <summary>
    /// The chart's tooltip.
    /// </summary>
    public class DefaultTooltip : UserControl
    {
        public TooltipSelectionMode SelectionMode { get; set; }
    }
}
