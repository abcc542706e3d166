/*
 * Renders a link that falls back to a span marked aria-disabled when Disabled is set or SafeHref
 * gives null for Href. Both forms carry the same id, class, filtered extra attributes, text and
 * child content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public class HiLink : HiComponentBase
{
    [Parameter] public string? Href { get; set; }
    [Parameter] public string? Text { get; set; }
    [Parameter] public string? Label { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        // A null from SafeHref selects the span. The early return keeps the anchor from also
        // rendering.
        if (Disabled || SafeHref(Href) is null) {
            __builder.OpenElement(9, "span");
            __builder.AddAttribute(10, "id", Id);
            __builder.AddAttribute(11, "class", Css("hi-link"));
            __builder.AddAttribute(12, "aria-disabled", "true");
            __builder.AddMultipleAttributes(13, SafeAttributes);
            __builder.AddContent(14, Text);
            __builder.AddContent(15, " ");
            __builder.AddContent(16, ChildContent);
            __builder.CloseElement();
            return;
        }

        __builder.OpenElement(0, "a");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-link"));
        // SafeHref is called again here, so the href attribute receives its result, not the raw
        // Href.
        __builder.AddAttribute(3, "href", SafeHref(Href));
        // Label is applied only in the anchor form; the span form has no aria-label.
        __builder.AddAttribute(4, "aria-label", Label);
        __builder.AddMultipleAttributes(5, SafeAttributes);
        __builder.AddContent(6, Text);
        __builder.AddContent(7, " ");
        __builder.AddContent(8, ChildContent);
        __builder.CloseElement();
    }
}
