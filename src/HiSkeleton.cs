/*
 * Renders a loading placeholder marked as a busy status region. The label, or localized "Loading",
 * is given both as aria-label and as screen-reader-only text, followed by a hidden block of
 * decorative skeleton lines.
 */
using LanbeZa.UI.Blazor.Diagnostics;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public class HiSkeleton : HiComponentBase
{
    [Parameter]
    public int Lines { get; set; } = 3;

    [Parameter]
    public string? Label { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", Css("hi-skeleton"));
        __builder.AddAttribute(2, "role", "status");
        __builder.AddAttribute(3, "aria-busy", "true");
        __builder.AddAttribute(4, "aria-label", Label ?? Text("Loading"));
        __builder.OpenElement(5, "span");
        __builder.AddAttribute(6, "class", "hi-sr-only");
        __builder.AddContent(7, Label ?? Text("Loading"));
        __builder.CloseElement();
        __builder.OpenElement(8, "div");
        __builder.AddAttribute(9, "aria-hidden", "true");
        // The line count is clamped to 1–8, so Lines = 0 draws one line and Lines = 20 draws
        // eight.
        for (var i = 0; i < Math.Clamp(Lines, 1, 8); i++) __builder.AddMarkupContent(10, "<div class=\"hi-skeleton-line\"></div>");
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
