// Stand-in for Syncfusion.SfDataGrid.XForms (no registry here serves it): the grid's settings,
// columns and summary rows, with the tap, cell style and pull-to-refresh hooks. Drawing is the
// platform's part (the phone stand-in reads these members).
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.Data
{
    public enum SummaryType { CountAggregate, Int32Aggregate, DoubleAggregate }
}

namespace Syncfusion.SfDataGrid.XForms
{
    public enum ColumnSizer { None, Star, Auto, SizeToHeader }

    public enum Position { Top, Bottom }

    public class DataGridStyle
    {
        public virtual Color GetHeaderBackgroundColor() { return Color.Default; }
        public virtual Color GetHeaderForegroundColor() { return Color.Default; }
        public virtual Color GetAlternatingRowBackgroundColor() { return Color.Default; }
    }

    public class GridTappedEventsArgs : EventArgs
    {
        public GridTappedEventsArgs(object rowData) { RowData = rowData; }
        public object RowData { get; }
    }

    public class QueryCellStyleEventArgs : EventArgs
    {
    }

    public class SfDataGrid : View
    {
        public bool AutoGenerateColumns { get; set; } = true;
        public ColumnSizer ColumnSizer { get; set; }
        public bool AllowSorting { get; set; }
        public DataGridStyle GridStyle { get; set; } = new DataGridStyle();
        public double RowHeight { get; set; }
        public double HeaderRowHeight { get; set; }
        public bool AllowPullToRefresh { get; set; }
        public ICommand PullToRefreshCommand { get; set; }
        public object ItemsSource { get; set; }
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public List<GridTableSummaryRow> TableSummaryRows { get; } = new List<GridTableSummaryRow>();

        public event EventHandler<GridTappedEventsArgs> GridTapped;
        /// <summary>
        /// Nothing in this stub raises QueryCellStyle, and its arguments carry no members.
        /// Syncfusion's SfDataGrid raises it for each cell it draws, with the row and column index,
        /// the cell value and a style the handler can set.
        /// </summary>
        public event EventHandler<QueryCellStyleEventArgs> QueryCellStyle;

        /// <summary>What the platform does when a row is tapped.</summary>
        public void SatiraDokun(object rowData)
        {
            GridTapped?.Invoke(this, new GridTappedEventsArgs(rowData));
        }

        /// <summary>What the platform does when the grid is pulled down.</summary>
        public void Yenile()
        {
            if (AllowPullToRefresh && PullToRefreshCommand != null && PullToRefreshCommand.CanExecute(null))
                PullToRefreshCommand.Execute(null);
        }
    }

    public class GridColumn
    {
        public string MappingName { get; set; }
        public string HeaderText { get; set; }
        public string Format { get; set; }
        public double CellTextSize { get; set; }
        public double HeaderCellTextSize { get; set; }
        public FontAttributes HeaderFontAttribute { get; set; }
        public TextAlignment HeaderTextAlignment { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Thickness Padding { get; set; }
        public ColumnSizer ColumnSizer { get; set; }
    }

    public class GridTextColumn : GridColumn { }

    public class GridDateTimeColumn : GridColumn { }

    public class GridNumericColumn : GridColumn
    {
        public int NumberDecimalDigits { get; set; }
    }

    public class GridTableSummaryRow
    {
        public bool ShowSummaryInRow { get; set; } = true;
        public Position Position { get; set; } = Position.Bottom;
        public List<GridSummaryColumn> SummaryColumns { get; } = new List<GridSummaryColumn>();
    }

    public class GridSummaryColumn
    {
        public string Name { get; set; }
        public string MappingName { get; set; }
        public string Format { get; set; }
        public Syncfusion.Data.SummaryType SummaryType { get; set; }
        public DataTemplate Template { get; set; }
    }
}
