/*
 * Renders a labelled nav element holding a flat list of top-level items, each drawn by HiNavItem
 * and keyed by its Id; nesting is handled inside HiNavItem.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

public class HiNavMenu : HiComponentBase
{
    /// <summary>Gets the navigation items.</summary>
    [Parameter] public IReadOnlyList<NavItem> Items { get; set; } = Array.Empty<NavItem>();
    /// <summary>Gets the localized accessible name.</summary>
    [Parameter] public string? Label { get; set; }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "nav");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-nav-menu"));
        // Falls back to the localized "Navigation" text when no label is given.
        __builder.AddAttribute(3, "aria-label", Label ?? Text("Navigation"));
        // These are added after id, class and aria-label. Blazor keeps the last attribute of a
        // given name, so a same-named entry in SafeAttributes overrides those three.
        __builder.AddMultipleAttributes(4, SafeAttributes);
        __builder.OpenElement(5, "ul");
        foreach (var item in Items)
        {
            __builder.OpenComponent<HiNavItem>(6);
            __builder.AddComponentParameter(8, "Localization", Localization);
            __builder.AddComponentParameter(7, "Item", item);
            __builder.SetKey(item.Id);
            __builder.CloseComponent();
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
