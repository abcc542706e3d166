/*
 * Builds a chart figure whose caption, canvas and fallback data table are tied together by ids
 * built from Id: the canvas is labelled by the "-summary" caption and described by the "-table"
 * table. The table repeats Data as one row per label and one column per series, inside a
 * collapsible details block. A status paragraph is added when there is nothing to show. All markup
 * comes from one BuildRenderTree pass with fixed sequence numbers, and the class keeps no state
 * between renders.
 */
using System.Linq;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Renders an accessible radial gauge or single-value chart.</summary>
public class HiGaugeChart : HiChartBase
{
    /// <inheritdoc />
    protected override LanbeZa.UI.Core.Enums.HiChartKind Kind => LanbeZa.UI.Core.Enums.HiChartKind.Gauge;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "figure");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", Css("hi-chart"));

        builder.OpenElement(3, "figcaption");
        // The canvas's aria-labelledby points at this "-summary" id, so the two suffixes must stay
        // in step.
        builder.AddAttribute(4, "id", Id + "-summary");
        builder.AddContent(5, AccessibleSummary);
        builder.AddContent(6, " ");
        builder.AddContent(7, Model.Unit);
        builder.CloseElement();
        builder.AddMarkupContent(8, "\r\n");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "hi-chart-canvas");
        builder.OpenElement(11, "canvas");
        builder.AddAttribute(12, "id", Id + "-canvas");
        builder.AddAttribute(13, "role", "img");
        builder.AddAttribute(14, "aria-labelledby", Id + "-summary");
        builder.AddAttribute(15, "aria-describedby", Id + "-table");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(16, "\r\n");

        builder.OpenElement(17, "details");
        builder.AddAttribute(18, "class", "hi-chart-data");
        builder.OpenElement(19, "summary");
        builder.AddContent(20, Text("ChartData"));
        builder.CloseElement();
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "hi-table-scroll");
        builder.AddAttribute(23, "tabindex", "0");
        builder.AddAttribute(24, "role", "region");
        builder.AddAttribute(25, "aria-label", Text("ChartData"));
        builder.OpenElement(26, "table");
        builder.AddAttribute(27, "id", Id + "-table");
        builder.AddAttribute(28, "class", "hi-table");
        builder.OpenElement(29, "caption");
        builder.AddContent(30, AccessibleSummary);
        builder.CloseElement();

        builder.OpenElement(31, "thead");
        builder.OpenElement(32, "tr");
        builder.OpenElement(33, "th");
        builder.AddAttribute(34, "scope", "col");
        builder.AddContent(35, Text("Label"));
        builder.CloseElement();
        // Header cells after "Label" follow Data.Series order, and the body cells below use the
        // same order, so each column lines up with its series.
        foreach (var series in Data.Series)
        {
            builder.OpenElement(36, "th");
            builder.AddAttribute(37, "scope", "col");
            builder.AddContent(38, series.Label);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(39, "tbody");
        // Each series is read at index row for every label, so every series' Values needs at least
        // Data.Labels.Count entries. The same sequence numbers repeat on each pass of the loop.
        for (var row = 0; row < Data.Labels.Count; row++)
        {
            builder.OpenElement(40, "tr");
            builder.OpenElement(41, "th");
            builder.AddAttribute(42, "scope", "row");
            builder.AddContent(43, Data.Labels[row]);
            builder.CloseElement();
            foreach (var series in Data.Series)
            {
                builder.OpenElement(44, "td");
                builder.AddContent(45, FormatValue(series.Values[row]));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();

        // Closes, in order, the table, the scrolling div and the details element.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // All over an empty Series is true, so labels with no series (Labels ["A"], Series empty)
        // still show NoData. One series holding [null, 5] does not.
        if (Data.Labels.Count == 0 || Data.Series.All(series => series.Values.All(value => !value.HasValue)))
        {
            builder.OpenElement(46, "p");
            builder.AddAttribute(47, "role", "status");
            builder.AddContent(48, Text("NoData"));
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
