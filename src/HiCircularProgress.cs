/*
 * Renders a progress ring as an SVG arc plus a visually hidden native progress element that
 * carries the value for assistive technology. In determinate mode it also shows a visible Value /
 * Max readout. OnParametersSet rejects bad ranges before Percent and Dash are used.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Globalization;

namespace LanbeZa.UI.Blazor.Components;

public class HiCircularProgress : HiComponentBase
{
    [Parameter] public double Value { get; set; }
    [Parameter] public double Max { get; set; } = 100;
    [Parameter] public double Min { get; set; }
    [Parameter] public string Label { get; set; } = "Progress";
    [Parameter] public bool Indeterminate { get; set; }
    /// <summary>
    /// With Min 0, Max 200 and Value 50, this gives 25. Value 250 gives 125, which is clamped to
    /// 100, and a Value below Min clamps to 0.
    /// </summary>
    private double Percent => Math.Clamp((Value - Min) / (Max - Min) * 100d, 0, 100);
    /// <summary>
    /// The arc's pathLength is 100, so the first number is the drawn length in percent and the 100
    /// gap covers the rest; indeterminate mode draws a fixed quarter. Invariant culture keeps the
    /// decimal point a dot, as in 12.5.
    /// </summary>
    private string Dash => Indeterminate ? "25 75" : Percent.ToString(CultureInfo.InvariantCulture) + " 100";
    /// <summary>
    /// Requiring Max above Min keeps the divisor in Percent positive and non-zero; Value itself may
    /// lie outside the range.
    /// </summary>
    protected override void OnParametersSet() { if (!double.IsFinite(Value) || !double.IsFinite(Min) || !double.IsFinite(Max) || Max <= Min) throw new ArgumentOutOfRangeException(nameof(Max)); }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div"); __builder.AddAttribute(1, "id", Id); __builder.AddAttribute(2, "class", Css("hi-circular-progress")); __builder.AddMultipleAttributes(3, SafeAttributes); __builder.OpenElement(4, "label"); __builder.AddAttribute(5, "for", Id + "-progress"); __builder.AddContent(6, Label); __builder.CloseElement();
        __builder.AddMarkupContent(7, "\r\n"); __builder.OpenElement(8, "svg"); __builder.AddAttribute(9, "viewBox", "0 0 100 100"); __builder.AddAttribute(10, "aria-hidden", "true"); __builder.AddAttribute(11, "focusable", "false"); __builder.AddMarkupContent(12, "<circle class=\"hi-progress-track\" cx=\"50\" cy=\"50\" r=\"40\"></circle>"); __builder.OpenElement(13, "circle"); __builder.AddAttribute(14, "class", "hi-progress-arc"); __builder.AddAttribute(15, "cx", "50"); __builder.AddAttribute(16, "cy", "50"); __builder.AddAttribute(17, "r", "40"); __builder.AddAttribute(18, "pathLength", "100"); __builder.AddAttribute(19, "stroke-dasharray", Dash); __builder.CloseElement(); __builder.CloseElement();
        // The indeterminate progress element gets no value attribute, which is what makes a native
        // progress element indeterminate. The determinate one gets Percent, while the visible text
        // shows raw numbers, for example 25 against 50 / 200.
        if (Indeterminate) { __builder.OpenElement(20, "progress"); __builder.AddAttribute(21, "class", "hi-visually-hidden"); __builder.AddAttribute(22, "id", Id + "-progress"); __builder.AddAttribute(23, "max", "100"); __builder.AddContent(24, Label); __builder.CloseElement(); }
        else { __builder.OpenElement(25, "progress"); __builder.AddAttribute(26, "class", "hi-visually-hidden"); __builder.AddAttribute(27, "id", Id + "-progress"); __builder.AddAttribute(28, "max", "100"); __builder.AddAttribute(29, "value", Percent); __builder.AddAttribute(30, "aria-valuetext", Value.ToString()); __builder.CloseElement(); __builder.OpenElement(31, "span"); __builder.AddAttribute(32, "class", "hi-number"); __builder.AddContent(33, Value); __builder.AddContent(34, " / "); __builder.AddContent(35, Max); __builder.CloseElement(); }
        __builder.CloseElement();
    }
}
