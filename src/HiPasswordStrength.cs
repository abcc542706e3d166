/*
 * Shows a labelled meter for a password score out of Maximum, or a localized no-data message when
 * no score is given, plus an optional description paragraph.
 */
using LanbeZa.UI.Core.Models;

using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public class HiPasswordStrength : HiComponentBase{[Parameter]
public string Label{get;set;}="Password strength";
[Parameter]
public int Maximum{get;set;}=4;
[Parameter]
public int? Score{get;set;}
[Parameter]
public string? Description{get;set;}
/// <summary>
/// A null Score compares false against both bounds, so it passes; with Maximum 4, a Score of 5 or
/// -1 throws, and so does Maximum 0.
/// </summary>
protected override void OnParametersSet(){if(Maximum<1||Score<0||Score>Maximum)throw new ArgumentOutOfRangeException(nameof(Score));}

protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    __builder.OpenElement(0, "div");
    __builder.AddAttribute(1, "id", Id);
    __builder.AddAttribute(2, "class", Css("hi-password-strength"));
    __builder.OpenElement(3, "label");
    __builder.AddAttribute(4, "for", (Id+"-meter"));
    __builder.AddContent(5, Label);
    __builder.CloseElement();
    if(Score is{} score){
        __builder.OpenElement(6, "meter");
        __builder.AddAttribute(7, "id", (Id+"-meter"));
        __builder.AddAttribute(8, "min", ("0"));
        __builder.AddAttribute(9, "max", (Maximum));
        __builder.AddAttribute(10, "value", (score));
        // Fallback text inside the meter, for example "3 / 4" for Score 3 and Maximum 4.
        __builder.AddContent(11, score);
        __builder.AddContent(12, " / ");
        __builder.AddContent(13, Maximum);
        __builder.CloseElement();}
    else{
        __builder.OpenElement(14, "span");
        // With no score, no element carries the id-meter id, so the label's for attribute points
        // at nothing.
        __builder.AddContent(15, Text(nameof(CoreText.NoData)));
        __builder.CloseElement();}
    if(Description is not null){
        __builder.OpenElement(16, "p");
        __builder.AddContent(17, Description);
        __builder.CloseElement();}
    __builder.CloseElement();
}
}
