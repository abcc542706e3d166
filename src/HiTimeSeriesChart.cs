/*
 * Renders a time series chart as a figure containing a caption with the accessible summary and
 * unit, a canvas labelled by that caption and described by a data table, and a collapsible table
 * listing every value. The table has one column per series and one row per label, reading each
 * series' value at the label's index. A status message announces when there is nothing to show.
 */
using System.Linq;
using LanbeZa.UI.Core.Charts;
using LanbeZa.UI.Core.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Represents a time series chart with canvas rendering and textual table.
/// </summary>
public class HiTimeSeriesChart : HiChartBase
{
    /// <inheritdoc />
    protected override HiChartKind Kind => HiChartKind.TimeSeries;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "figure");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-chart"));
        __builder.OpenElement(3, "figcaption");
        __builder.AddAttribute(4, "id", Id + "-summary");
        // The summary followed by the model's unit, with a space between them; the canvas takes
        // its accessible name from this element's id.
        __builder.AddContent(5, AccessibleSummary);
        __builder.AddContent(6, " ");
        __builder.AddContent(7, Model.Unit);
        __builder.CloseElement();
        __builder.AddMarkupContent(8, "\r\n");
        __builder.OpenElement(9, "div");
        __builder.AddAttribute(10, "class", "hi-chart-canvas");
        __builder.OpenElement(11, "canvas");
        __builder.AddAttribute(12, "id", Id + "-canvas");
        // role img with aria-labelledby and aria-describedby lets assistive technology treat the
        // canvas as one image, using the summary as its name and the table as its description.
        __builder.AddAttribute(13, "role", "img");
        __builder.AddAttribute(14, "aria-labelledby", Id + "-summary");
        __builder.AddAttribute(15, "aria-describedby", Id + "-table");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(16, "\r\n");
        __builder.OpenElement(17, "details");
        __builder.AddAttribute(18, "class", "hi-chart-data");
        __builder.OpenElement(19, "summary");
        __builder.AddContent(20, Text("ChartData"));
        __builder.CloseElement();
        __builder.OpenElement(21, "div");
        __builder.AddAttribute(22, "class", "hi-table-scroll");
        // tabindex 0 makes the scrolling region keyboard-focusable, so a wide table can be
        // scrolled without a mouse.
        __builder.AddAttribute(23, "tabindex", "0");
        __builder.AddAttribute(24, "role", "region");
        __builder.AddAttribute(25, "aria-label", Text("ChartData"));
        __builder.OpenElement(26, "table");
        __builder.AddAttribute(27, "id", Id + "-table");
        __builder.AddAttribute(28, "class", "hi-table");
        __builder.OpenElement(29, "caption");
        __builder.AddContent(30, AccessibleSummary);
        __builder.CloseElement();
        __builder.OpenElement(31, "thead");
        __builder.OpenElement(32, "tr");
        __builder.OpenElement(33, "th");
        __builder.AddAttribute(34, "scope", "col");
        __builder.AddContent(35, Text("Label"));
        __builder.CloseElement();
        // Header row: a Label column, then one column per series in the order of Data.Series.
        foreach (var series in Data.Series)
        {
            __builder.OpenElement(36, "th");
            __builder.AddAttribute(37, "scope", "col");
            __builder.AddContent(38, series.Label);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.OpenElement(39, "tbody");
        for (var index = 0; index < Data.Labels.Count; index++)
        {
            __builder.OpenElement(40, "tr");
            __builder.OpenElement(41, "th");
            __builder.AddAttribute(42, "scope", "row");
            __builder.AddContent(43, Data.Labels[index]);
            __builder.CloseElement();
            foreach (var series in Data.Series)
            {
                __builder.OpenElement(44, "td");
                // Each series must hold at least Data.Labels.Count values, because index runs over
                // the labels, not over the series' own values.
                __builder.AddContent(45, FormatValue(series.Values[index]));
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        // Example: no labels, no series, or every value null all show NoData, and the table is
        // still rendered above it. All over an empty series list is true, so having no series
        // counts as no data.
        if (Data.Labels.Count == 0 || Data.Series.All(static series => series.Values.All(static value => value is null)))
        {
            __builder.OpenElement(46, "p");
            __builder.AddAttribute(47, "role", "status");
            __builder.AddContent(48, Text("NoData"));
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
