/*
 * Renders a sparkline as a figure that holds a caption, a canvas and a collapsible data table
 * repeating the same values for assistive technology. The caption, canvas and table ids all derive
 * from the component Id, and the canvas points to the caption and table through aria-labelledby
 * and aria-describedby. Kind tells the chart base which chart this is.
 */
namespace LanbeZa.UI.Blazor.Components;

using LanbeZa.UI.Core.Enums;

/// <summary>Sparkline.</summary>
public class HiSparkline : HiChartBase
{
    /// <summary>Kind.</summary>
    protected override HiChartKind Kind => HiChartKind.Sparkline;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "figure");
        builder.AddAttribute(1, "id", this.Id);
        builder.AddAttribute(2, "class", this.Css("hi-chart"));
        builder.OpenElement(3, "figcaption");
        builder.AddAttribute(4, "id", this.Id + "-summary");
        builder.AddContent(5, this.AccessibleSummary);
        builder.AddContent(6, " ");
        builder.AddContent(7, this.Model.Unit);
        builder.CloseElement();
        builder.AddMarkupContent(8, "\r\n");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "hi-chart-canvas");
        // The canvas carries role img and no child content; its accessible name comes from the
        // caption and its description from the table below.
        builder.OpenElement(11, "canvas");
        builder.AddAttribute(12, "id", this.Id + "-canvas");
        builder.AddAttribute(13, "role", "img");
        builder.AddAttribute(14, "aria-labelledby", this.Id + "-summary");
        builder.AddAttribute(15, "aria-describedby", this.Id + "-table");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(16, "\r\n");
        builder.OpenElement(17, "details");
        builder.AddAttribute(18, "class", "hi-chart-data");
        builder.OpenElement(19, "summary");
        builder.AddContent(20, this.Text("ChartData"));
        builder.CloseElement();
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "hi-table-scroll");
        builder.AddAttribute(23, "tabindex", "0");
        builder.AddAttribute(24, "role", "region");
        builder.AddAttribute(25, "aria-label", this.Text("ChartData"));
        builder.OpenElement(26, "table");
        builder.AddAttribute(27, "id", this.Id + "-table");
        builder.AddAttribute(28, "class", "hi-table");
        builder.OpenElement(29, "caption");
        builder.AddContent(30, this.AccessibleSummary);
        builder.CloseElement();
        builder.OpenElement(31, "thead");
        builder.OpenElement(32, "tr");
        builder.OpenElement(33, "th");
        builder.AddAttribute(34, "scope", "col");
        builder.AddContent(35, this.Text("Label"));
        builder.CloseElement();
        // There is one header column per series, after the label column; with no series the header
        // row holds only the label column.
        foreach (var series in this.Data.Series)
        {
            builder.OpenElement(36, "th");
            builder.AddAttribute(37, "scope", "col");
            builder.AddContent(38, series.Label);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(39, "tbody");
        // There is one row per label, and each series must hold at least as many Values as there
        // are Labels, because each is indexed by label position. Example: three labels and two
        // series give three rows, each with one header cell and two data cells.
        for (var index = 0; index < this.Data.Labels.Count; index++)
        {
            builder.OpenElement(40, "tr");
            builder.OpenElement(41, "th");
            builder.AddAttribute(42, "scope", "row");
            builder.AddContent(43, this.Data.Labels[index]);
            builder.CloseElement();
            foreach (var series in this.Data.Series)
            {
                builder.OpenElement(44, "td");
                builder.AddContent(45, this.FormatValue(series.Values[index]));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // The no-data message appears when there are no labels, or when every value of every
        // series is null. With labels but zero series, All over the empty series list is true, so
        // the message also shows.
        if (this.Data.Labels.Count == 0 || this.Data.Series.All(series => series.Values.All(value => value is null)))
        {
            builder.OpenElement(46, "p");
            builder.AddAttribute(47, "role", "status");
            builder.AddContent(48, this.Text("NoData"));
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
