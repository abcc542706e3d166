/*
 * Builds a heatmap figure laid out like the gauge chart: a "-summary" caption, a canvas labelled
 * by it and described by a "-table" data table, and a NoData status when there are no values. The
 * difference is that the canvas sits inside a focusable scroll region (tabindex 0, role region)
 * named by AccessibleSummary, so keyboard users can reach and scroll a wide grid. The data table
 * has one row per label with a cell per series, read from Data in a single render pass.
 */
using System.Linq;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Renders a tabular heatmap with scrollable, focusable data regions.</summary>
public class HiHeatmap : HiChartBase
{
    /// <inheritdoc />
    protected override LanbeZa.UI.Core.Enums.HiChartKind Kind => LanbeZa.UI.Core.Enums.HiChartKind.Heatmap;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "figure");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", Css("hi-chart hi-heatmap"));

        builder.OpenElement(3, "figcaption");
        builder.AddAttribute(4, "id", Id + "-summary");
        builder.AddContent(5, AccessibleSummary);
        builder.AddContent(6, " ");
        builder.AddContent(7, Model.Unit);
        builder.CloseElement();
        builder.AddMarkupContent(8, "\r\n");

        // tabindex 0 puts this scroll region in the tab order, and the aria-label gives the region
        // the same name as the caption text.
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "hi-heatmap-scroll");
        builder.AddAttribute(11, "tabindex", "0");
        builder.AddAttribute(12, "role", "region");
        builder.AddAttribute(13, "aria-label", AccessibleSummary);
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "hi-chart-canvas");
        builder.OpenElement(16, "canvas");
        builder.AddAttribute(17, "id", Id + "-canvas");
        builder.AddAttribute(18, "role", "img");
        builder.AddAttribute(19, "aria-labelledby", Id + "-summary");
        builder.AddAttribute(20, "aria-describedby", Id + "-table");
        // Three closes: the canvas, its hi-chart-canvas wrapper, then the scroll region. The
        // details block follows as their sibling.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n");

        builder.OpenElement(22, "details");
        builder.AddAttribute(23, "class", "hi-chart-data");
        builder.OpenElement(24, "summary");
        builder.AddContent(25, Text("ChartData"));
        builder.CloseElement();
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "hi-table-scroll");
        builder.AddAttribute(28, "tabindex", "0");
        builder.AddAttribute(29, "role", "region");
        builder.AddAttribute(30, "aria-label", Text("ChartData"));
        builder.OpenElement(31, "table");
        builder.AddAttribute(32, "id", Id + "-table");
        builder.AddAttribute(33, "class", "hi-table");
        builder.OpenElement(34, "caption");
        builder.AddContent(35, AccessibleSummary);
        builder.CloseElement();

        builder.OpenElement(36, "thead");
        builder.OpenElement(37, "tr");
        builder.OpenElement(38, "th");
        builder.AddAttribute(39, "scope", "col");
        builder.AddContent(40, Text("Label"));
        builder.CloseElement();
        // Columns follow Data.Series order, which the per-row cells below match.
        foreach (var series in Data.Series)
        {
            builder.OpenElement(41, "th");
            builder.AddAttribute(42, "scope", "col");
            builder.AddContent(43, series.Label);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(44, "tbody");
        for (var row = 0; row < Data.Labels.Count; row++)
        {
            builder.OpenElement(45, "tr");
            builder.OpenElement(46, "th");
            builder.AddAttribute(47, "scope", "row");
            builder.AddContent(48, Data.Labels[row]);
            builder.CloseElement();
            // series.Values[row] expects each series to have an entry for every label. A null
            // entry is passed to FormatValue as it is.
            foreach (var series in Data.Series)
            {
                builder.OpenElement(49, "td");
                builder.AddContent(50, FormatValue(series.Values[row]));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();

        // Closes the table, the hi-table-scroll div and the details element, in that order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // The status shows when there are no labels or no series holds any value. Because All over
        // no series is true, labels with zero series also count as no data.
        if (Data.Labels.Count == 0 || Data.Series.All(series => series.Values.All(value => !value.HasValue)))
        {
            builder.OpenElement(51, "p");
            builder.AddAttribute(52, "role", "status");
            builder.AddContent(53, Text("NoData"));
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
