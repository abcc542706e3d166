/*
 * Renders a bar chart as a figure containing a caption with the accessible summary and unit, an
 * empty canvas element, and a collapsible table that repeats the same data with one row per label
 * and one column per series. The canvas is labelled by the caption and described by the table
 * through the "-summary" and "-table" id suffixes, so those ids must stay in step. A status
 * message is added when there are no labels or no value at all.
 */
using LanbeZa.UI.Core.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Describes the HiBarChart component.
/// </summary>
public class HiBarChart : HiChartBase
{
    /// <inheritdoc />
    protected override HiChartKind Kind => HiChartKind.Bar;
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "figure");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", Css("hi-chart"));
        // Its id, Id plus "-summary", is what the canvas's aria-labelledby points to.
        builder.OpenElement(3, "figcaption");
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
        // The data table sits inside a details element, collapsed until the user opens it.
        builder.OpenElement(17, "details");
        builder.AddAttribute(18, "class", "hi-chart-data");
        builder.OpenElement(19, "summary");
        builder.AddContent(20, Text("ChartData"));
        builder.CloseElement();
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "hi-table-scroll");
        // tabindex 0, the region role and the label let keyboard users focus the table and scroll
        // it when it overflows.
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
        // The header row has one Label column, then one column per series in Data.Series order.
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
        // One row per label, and each series' cell is read from the same index of its Values, so
        // every series is expected to hold a value at each label index.
        for (var index = 0; index < Data.Labels.Count; index++)
        {
            builder.OpenElement(40, "tr");
            builder.OpenElement(41, "th");
            builder.AddAttribute(42, "scope", "row");
            builder.AddContent(43, Data.Labels[index]);
            builder.CloseElement();
            foreach (var series in Data.Series)
            {
                builder.OpenElement(44, "td");
                // Values are nullable, and FormatValue receives the nulls as well.
                builder.AddContent(45, FormatValue(series.Values[index]));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // Example: no series at all, or two series whose values are all null, shows NoData, while
        // the table above still renders its headers and empty cells.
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
