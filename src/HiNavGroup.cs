/*
 * Renders a navigation item that has children as a collapsible details element, with its label in
 * the summary and each child drawn as a HiNavItem. HiNavItem hands items with children back here,
 * so nested menus recurse through both components.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

public class HiNavGroup : HiComponentBase
{
    /// <summary>The group navigation item.</summary>
    [Parameter] public NavItem Item { get; set; } = new();

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "details");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-nav-group"));
        // The group starts expanded when its item is active.
        __builder.AddAttribute(3, "open", Item.IsActive);
        __builder.AddMultipleAttributes(4, SafeAttributes);
        __builder.OpenElement(5, "summary");
        __builder.AddContent(6, Item.Label);
        __builder.CloseElement();
        __builder.AddMarkupContent(7, "\r\n  ");
        __builder.OpenElement(8, "ul");
        foreach (var child in Item.Children)
        {
            __builder.OpenComponent<HiNavItem>(9);
            __builder.AddComponentParameter(11, "Localization", Localization);
            __builder.AddComponentParameter(10, "Item", child);
            // Keys come from child ids, so ids must be unique among siblings or Blazor rejects the
            // duplicate key.
            __builder.SetKey(child.Id);
            __builder.CloseComponent();
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
