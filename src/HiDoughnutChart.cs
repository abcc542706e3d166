/*
 * Renders the chart as a figure: a caption, an empty canvas element, and a collapsible data table
 * that restates the same values in text. Element ids built from Id tie these parts together
 * through aria attributes. The table has a Label column and one column per series, then one row
 * per label holding each series' value at that label's position. A no-data status paragraph is
 * added at the end of the figure when there is nothing to show.
 */
using LanbeZa.UI.Core.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace LanbeZa.UI.Blazor.Components;
/// <summary>Renders a doughnut chart from fixed categorical data.</summary>
public class HiDoughnutChart : HiChartBase
{
    /// <summary>Gets the chart kind.</summary>
    protected override HiChartKind Kind => HiChartKind.Doughnut;

    /// <summary>Builds accessible canvas and data table markup.</summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "figure");
__builder.AddAttribute(1, "id", Id);
__builder.AddAttribute(2, "class", Css("hi-chart"));
__builder.OpenElement(3, "figcaption");
// The canvas's aria-labelledby points at this "-summary" id, so the two must change together.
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
// Points at the table id set below, so the data table serves as the text description of the canvas
// image.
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
// tabindex 0 with a region role lets keyboard users focus the scroll container and scroll a wide
// table.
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
    // One header cell per series after the Label cell; two series give three header cells.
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
    // Series values are read by label position, so each series needs an entry for every label
    // index.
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
__builder.AddContent(45, FormatValue(series.Values[index]));
__builder.CloseElement();
        }
__builder.CloseElement();
    }
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
// All on an empty sequence is true, so with zero series and three labels the NoData message still
// appears.
if (Data.Labels.Count == 0 || Data.Series.All(series => series.Values.All(value => value == null))) { __builder.OpenElement(46, "p");
__builder.AddAttribute(47, "role", "status");
__builder.AddContent(48, Text("NoData"));
__builder.CloseElement();
 }
__builder.CloseElement();
    }
}
