/*
 * Renders a line chart as a figure with three parts: a caption made from the accessible summary
 * and the model's unit, an empty canvas, and a collapsible table holding the same data. The canvas
 * is labelled by the caption and described by the table through ids that share the Id prefix, so
 * Id must be unique on the page. The table has one header column for labels and one per series,
 * with one row per label. A status message is added when there are no labels or every value is
 * null.
 */
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Blazor.Components;

public class HiLineChart : HiChartBase
{
    /// <summary>
    /// Reports the line kind through HiChartBase's Kind hook; the markup below does not read it.
    /// </summary>
    protected override HiChartKind Kind => HiChartKind.Line;

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "figure");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-chart"));
        __builder.OpenElement(3, "figcaption");
        __builder.AddAttribute(4, "id", Id + "-summary");
        __builder.AddContent(5, AccessibleSummary);
        __builder.AddContent(6, " ");
        __builder.AddContent(7, Model.Unit);
        __builder.CloseElement();
        __builder.AddMarkupContent(8, "\r\n");
        __builder.OpenElement(9, "div");
        __builder.AddAttribute(10, "class", "hi-chart-canvas");
        __builder.OpenElement(11, "canvas");
        __builder.AddAttribute(12, "id", Id + "-canvas");
        __builder.AddAttribute(13, "role", "img");
        __builder.AddAttribute(14, "aria-labelledby", Id + "-summary");
        // These references point at the caption and table ids built further down, so renaming
        // either suffix means changing both places.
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
        // tabindex 0 with role region lets keyboard users focus the wrapper and scroll a table
        // wider than the screen.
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
        // Header columns follow the order of Data.Series. The body loop walks the same order, so
        // each cell sits under its own series' header.
        foreach (var series in Data.Series) {
            __builder.OpenElement(36, "th");
            __builder.AddAttribute(37, "scope", "col");
            __builder.AddContent(38, series.Label);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.OpenElement(39, "tbody");
        // Each row reads series.Values[index], so every series needs at least Labels.Count
        // values. A shorter series throws while rendering.
        for (var index = 0; index < Data.Labels.Count; index++) {
            __builder.OpenElement(40, "tr");
            __builder.OpenElement(41, "th");
            __builder.AddAttribute(42, "scope", "row");
            __builder.AddContent(43, Data.Labels[index]);
            __builder.CloseElement();
            foreach (var series in Data.Series) {
                __builder.OpenElement(44, "td");
                // Values may be null, as the no-data check below tests, so FormatValue receives
                // nulls as well as numbers.
                __builder.AddContent(45, FormatValue(series.Values[index]));
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        // Example: two labels whose series hold only nulls still render two table rows, and this
        // message is added as well. A single non-null value anywhere suppresses the message.
        if (Data.Labels.Count == 0 || Data.Series.All(series => series.Values.All(value => value is null))) {
            __builder.OpenElement(46, "p");
            __builder.AddAttribute(47, "role", "status");
            __builder.AddContent(48, Text("NoData"));
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
