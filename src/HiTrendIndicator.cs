/*
 * Renders an inline trend badge: an arrow for the direction hidden from assistive tech, the
 * caller's text, and the evaluation's enum name in visually hidden text. The evaluation name,
 * lowercased, also becomes a class, so an evaluation named X yields "is-x".
 */
using LanbeZa.UI.Core.Enums;
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public class HiTrendIndicator : HiComponentBase
{
    [Parameter] public string? TrendText { get; set; }
    [Parameter] public HiTrendDirection TrendDirection { get; set; }
    [Parameter] public HiTrendEvaluation Evaluation { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "span");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-trend is-" + Evaluation.ToString().ToLowerInvariant()));
        __builder.AddMultipleAttributes(3, SafeAttributes);
        __builder.OpenElement(4, "span");
        __builder.AddAttribute(5, "aria-hidden", "true");
        // Any direction other than Up or Down shows a dash.
        __builder.AddContent(6, TrendDirection == HiTrendDirection.Up ? "↑" : TrendDirection == HiTrendDirection.Down ? "↓" : "–");
        __builder.CloseElement();
        __builder.AddMarkupContent(7, "\r\n  ");
        __builder.OpenElement(8, "span");
        __builder.AddContent(9, TrendText);
        __builder.CloseElement();
        __builder.OpenElement(10, "span");
        __builder.AddAttribute(11, "class", "hi-visually-hidden");
        // The arrow is hidden from screen readers, so this hidden span is what voices the
        // evaluation.
        __builder.AddContent(12, Evaluation);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
