/*
 * Renders a pie chart as a figure holding a caption, an empty canvas and a collapsible data table
 * of the same values, plus a status message when there is nothing to plot. Ids derived from Id tie
 * these together: the canvas is labelled by the caption and described by the table, so the numbers
 * stay reachable without the drawing.
 */
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

public class HiPieChart : HiChartBase{protected override HiChartKind Kind=>HiChartKind.Pie;

protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    __builder.OpenElement(0, "figure");
    __builder.AddAttribute(1, "id", Id);
    __builder.AddAttribute(2, "class", Css("hi-chart"));
    __builder.OpenElement(3, "figcaption");
    __builder.AddAttribute(4, "id", (Id+"-summary"));
    __builder.AddContent(5, AccessibleSummary);
    __builder.AddContent(6, " ");
    __builder.AddContent(7, Model.Unit);
    __builder.CloseElement();
    __builder.AddMarkupContent(8, "\r\n");
    __builder.OpenElement(9, "div");
    __builder.AddAttribute(10, "class", "hi-chart-canvas");
    // This method puts no content in the canvas; it only gives it an id and ARIA links.
    __builder.OpenElement(11, "canvas");
    __builder.AddAttribute(12, "id", (Id+"-canvas"));
    __builder.AddAttribute(13, "role", "img");
    __builder.AddAttribute(14, "aria-labelledby", (Id+"-summary"));
    __builder.AddAttribute(15, "aria-describedby", (Id+"-table"));
    __builder.CloseElement();
    __builder.CloseElement();
    __builder.AddMarkupContent(16, "\r\n");
    __builder.OpenElement(17, "details");
    __builder.AddAttribute(18, "class", "hi-chart-data");
    __builder.OpenElement(19, "summary");
    __builder.AddContent(20, Text(nameof(CoreText.ChartData)));
    __builder.CloseElement();
    __builder.OpenElement(21, "div");
    __builder.AddAttribute(22, "class", "hi-table-scroll");
    // Tabindex 0 with the region role lets keyboard users focus and scroll a wide table.
    __builder.AddAttribute(23, "tabindex", "0");
    __builder.AddAttribute(24, "role", "region");
    __builder.AddAttribute(25, "aria-label", Text(nameof(CoreText.ChartData)));
    __builder.OpenElement(26, "table");
    __builder.AddAttribute(27, "id", (Id+"-table"));
    __builder.AddAttribute(28, "class", "hi-table");
    __builder.OpenElement(29, "caption");
    __builder.AddContent(30, AccessibleSummary);
    __builder.CloseElement();
    __builder.OpenElement(31, "thead");
    __builder.OpenElement(32, "tr");
    __builder.OpenElement(33, "th");
    __builder.AddAttribute(34, "scope", "col");
    __builder.AddContent(35, Text(nameof(CoreText.Label)));
    __builder.CloseElement();
    // One column per series after the label column, so a row holds each series' value for one
    // label.
    foreach(var series in Data.Series){
        __builder.OpenElement(36, "th");
        __builder.AddAttribute(37, "scope", "col");
        __builder.AddContent(38, series.Label);
        __builder.CloseElement();}
    __builder.CloseElement();
    __builder.CloseElement();
    __builder.OpenElement(39, "tbody");
    for(var index=0;index<Data.Labels.Count;index++){
        __builder.OpenElement(40, "tr");
        __builder.OpenElement(41, "th");
        __builder.AddAttribute(42, "scope", "row");
        __builder.AddContent(43, Data.Labels[index]);
        __builder.CloseElement();
        foreach(var series in Data.Series){
            __builder.OpenElement(44, "td");
            // Values are read by label index, so each series needs at least as many values as
            // Data.Labels has entries; with labels Q1 and Q2 and a series [3, null], row Q2 gets
            // FormatValue(null).
            __builder.AddContent(45, FormatValue(series.Values[index]));
            __builder.CloseElement();}
        __builder.CloseElement();}
    __builder.CloseElement();
    __builder.CloseElement();
    __builder.CloseElement();
    __builder.CloseElement();
    // All returns true on an empty Series list, so a chart with labels but no series also shows
    // the no-data message.
    if(Data.Labels.Count==0||Data.Series.All(series=>series.Values.All(value=>value is null))){
        __builder.OpenElement(46, "p");
        __builder.AddAttribute(47, "role", "status");
        __builder.AddContent(48, Text(nameof(CoreText.NoData)));
        __builder.CloseElement();}
    __builder.CloseElement();
}
}
