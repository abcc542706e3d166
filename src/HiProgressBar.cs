/*
 * Renders a labelled progress element, either indeterminate or showing Value within the Min to Max
 * range, with the raw numbers repeated in a visible span.
 */
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public class HiProgressBar : HiComponentBase{[Parameter]
public string Label{get;set;}=string.Empty;
[Parameter]
public double Value{get;set;}
[Parameter]
public double Min{get;set;}
[Parameter]
public double Max{get;set;}=100;
[Parameter]
public bool Indeterminate{get;set;}
double Range=>Max-Min;
/// <summary>
/// Shifts Value so Min becomes zero and clamps it to the range: with Min 20 and Max 120, Value 50
/// gives 30 of 100 and Value 150 gives 100.
/// </summary>
double VisualValue=>Math.Clamp(Value-Min,0,Range);
/// <summary>
/// Rejecting NaN, infinities and Max not above Min guarantees Range is positive before rendering.
/// </summary>
protected override void OnParametersSet(){if(!double.IsFinite(Min)||!double.IsFinite(Max)||!double.IsFinite(Value)||Max<=Min)throw new ArgumentOutOfRangeException(nameof(Max),"A finite increasing range is required.");}

protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    __builder.OpenElement(0, "div");
    __builder.AddAttribute(1, "id", Id);
    __builder.AddAttribute(2, "class", Css("hi-progress"));
    __builder.AddMultipleAttributes(3, SafeAttributes);
    __builder.OpenElement(4, "label");
    __builder.AddAttribute(5, "for", (Id+"-progress"));
    __builder.AddContent(6, Label);
    __builder.CloseElement();
    if(Indeterminate){
        // No value attribute is set, which makes the browser show an indeterminate bar.
        __builder.OpenElement(7, "progress");
        __builder.AddAttribute(8, "id", (Id+"-progress"));
        __builder.AddAttribute(9, "max", (Range));
        __builder.AddContent(10, Label);
        __builder.CloseElement();}
    else{
        __builder.OpenElement(11, "progress");
        __builder.AddAttribute(12, "id", (Id+"-progress"));
        __builder.AddAttribute(13, "value", (VisualValue));
        __builder.AddAttribute(14, "max", (Range));
        __builder.AddAttribute(15, "aria-valuetext", Value.ToString());
        __builder.AddContent(16, Value);
        __builder.CloseElement();
        __builder.OpenElement(17, "span");
        __builder.AddAttribute(18, "class", "hi-number");
        // The span shows the unshifted Value and Max, for example "50 / 120", while the bar uses
        // the shifted values.
        __builder.AddContent(19, Value);
        __builder.AddContent(20, " / ");
        __builder.AddContent(21, Max);
        __builder.CloseElement();}
    __builder.CloseElement();
}
}
