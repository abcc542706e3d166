/*
 * Renders a breadcrumb trail as a nav holding an ordered list. Every entry but the last becomes an
 * anchor when SafeHref accepts its Href and a plain span otherwise, and the last entry is marked
 * as the current page. Trails longer than three entries also get a collapsible list of the middle
 * entries, inserted before the second item.
 */
using LanbeZa.UI.Core.Models;
using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public class HiBreadcrumbs : HiComponentBase
{
    [Parameter] public IReadOnlyList<HiLinkItem> Links { get; set; } = [];
    [Parameter] public string Label { get; set; } = "Breadcrumbs";
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "nav"); __builder.AddAttribute(1, "id", Id); __builder.AddAttribute(2, "class", Css("hi-breadcrumbs")); __builder.AddAttribute(3, "aria-label", Label); __builder.AddMultipleAttributes(4, SafeAttributes);
        __builder.OpenElement(5, "ol");
        for (var i = 0; i < Links.Count; i++) { var link = Links[i];
            // With five links A to E, at i == 1 this inserts a details item whose inner list is
            // Skip(1).Take(3), that is B, C and D. The same three are still rendered below as
            // hi-breadcrumb-middle items, so they appear twice in the markup.
            if (i == 1 && Links.Count > 3) { __builder.OpenElement(6, "li"); __builder.AddAttribute(7, "class", "hi-breadcrumb-overflow"); __builder.OpenElement(8, "details"); __builder.OpenElement(9, "summary"); __builder.AddMarkupContent(10, "<span aria-hidden=\"true\">…</span>"); __builder.OpenElement(11, "span"); __builder.AddAttribute(12, "class", "hi-visually-hidden"); __builder.AddContent(13, Text("BreadcrumbAncestors")); __builder.CloseElement(); __builder.CloseElement(); __builder.OpenElement(14, "ol"); foreach (var ancestor in Links.Skip(1).Take(Links.Count - 2)) { __builder.OpenElement(15, "li"); var ancestorHref = SafeHref(ancestor.Href); if (ancestorHref is not null) { __builder.OpenElement(16, "a"); __builder.AddAttribute(17, "href", ancestorHref); __builder.AddContent(18, ancestor.Label); __builder.CloseElement(); } else { __builder.OpenElement(19, "span"); __builder.AddContent(20, ancestor.Label); __builder.CloseElement(); } __builder.CloseElement(); } __builder.CloseElement(); __builder.CloseElement(); __builder.CloseElement(); }
            // The class is null for the first and last entries and for any trail of three or
            // fewer, and Blazor leaves a null-valued attribute off.
            __builder.OpenElement(21, "li"); __builder.AddAttribute(22, "class", Links.Count > 3 && i > 0 && i < Links.Count - 1 ? "hi-breadcrumb-middle" : null);
            // The last entry never becomes a link, whatever its Href. A single-entry trail is just
            // the current page, and an empty list gives an empty ol.
            if (i == Links.Count - 1) { __builder.OpenElement(23, "span"); __builder.AddAttribute(24, "aria-current", "page"); __builder.AddContent(25, link.Label); __builder.CloseElement(); }
            else { var linkHref = SafeHref(link.Href); if (linkHref is not null) { __builder.OpenElement(26, "a"); __builder.AddAttribute(27, "href", linkHref); __builder.AddContent(28, link.Label); __builder.CloseElement(); } else { __builder.OpenElement(29, "span"); __builder.AddContent(30, link.Label); __builder.CloseElement(); } }
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
