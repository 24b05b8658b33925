// Stand-in for Syncfusion.SfChart.XForms (no registry here serves it): a chart's axes, series and
// behaviours as the pages set them. Drawing is the platform's part (the phone stand-in reads the
// series' points through XBindingPath and YBindingPath).
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public enum ChartColorPalette { None, Metro, Natural, Pineapple, TomotoSpectrum, Custom }

    public enum AxisLabelsIntersectAction { None, Hide, MultipleRows, Wrap }

    /// <summary>
    /// Every axis class in this stub has no title, range or label-style members, unlike
    /// Syncfusion's ChartAxis and NumericalAxis, which carry settings such as Title, Minimum,
    /// Maximum and Interval.
    /// </summary>
    public class ChartAxis
    {
    }

    public class CategoryAxis : ChartAxis
    {
        public double LabelRotationAngle { get; set; }
        public int MaximumLabels { get; set; }
        public AxisLabelsIntersectAction LabelsIntersectAction { get; set; }
    }

    public class NumericalAxis : ChartAxis
    {
    }

    public class ChartColorModel
    {
        public ChartColorPalette Palette { get; set; } = ChartColorPalette.Metro;
    }

    public class ChartSeries
    {
        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public bool EnableTooltip { get; set; }
        public bool EnableAnimation { get; set; }
        public bool EnableDataPointSelection { get; set; }
        public DataTemplate TooltipTemplate { get; set; }
        public ChartColorModel ColorModel { get; } = new ChartColorModel();
    }

    public class ColumnSeries : ChartSeries
    {
    }

    public class ChartBehavior
    {
    }

    public class ChartTooltipBehavior : ChartBehavior
    {
        public Thickness Margin { get; set; }
        public double Duration { get; set; }
        public Font Font { get; set; }
    }

    public class ChartBehaviorCollection : List<ChartBehavior>
    {
    }

    public class SfChart : View
    {
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public List<ChartSeries> Series { get; } = new List<ChartSeries>();
        public ChartBehaviorCollection ChartBehaviors { get; set; } = new ChartBehaviorCollection();
    }
}
