/*
 * Renders one navigation entry as a list item in one of three forms. An item with children becomes
 * a nested HiNavGroup. An item that is disabled, or whose Href SafeHref rejects, becomes an inert
 * span. Any other item becomes a link. Each form shows a leading symbol, which is either the icon
 * image or the first character of the label.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;
using LanbeZa.UI.Core.Security;

namespace LanbeZa.UI.Blazor.Components;

public class HiNavItem : HiComponentBase
{
    /// <summary>
    /// Takes the first text element, so a combined character or an emoji counts as one. "Reports"
    /// gives "R", and an empty or null label gives "?".
    /// </summary>
    private string Symbol => string.IsNullOrEmpty(Item.Label) ? "?" : System.Globalization.StringInfo.GetNextTextElement(Item.Label);
    /// <summary>
    /// Without an accepted icon, the visible symbol is part of the name, for example "R Reports".
    /// With an icon, the image is decorative and the label alone is used.
    /// </summary>
    private string AccessibleName => HiUrlPolicy.IsSafeAsset(Item.Icon) ? Item.Label : Symbol + " " + Item.Label;
    /// <summary>The navigation item.</summary>
    [Parameter] public NavItem Item { get; set; } = new();

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "li");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-nav-item"));
        __builder.AddMultipleAttributes(3, SafeAttributes);
        if (Item.Children.Count > 0)
        {
            __builder.OpenComponent<HiNavGroup>(4);
            __builder.AddComponentParameter(37, "Localization", Localization);
            __builder.AddComponentParameter(5, "Item", Item);
            __builder.CloseComponent();
        }
        else if (Item.IsDisabled || SafeHref(Item.Href) is null)
        {
            __builder.OpenElement(6, "span");
            __builder.AddAttribute(7, "class", "hi-nav-link");
            __builder.AddAttribute(8, "aria-disabled", "true");
            __builder.AddAttribute(9, "aria-label", AccessibleName);
            __builder.OpenElement(10, "span");
            __builder.AddAttribute(11, "aria-hidden", "true");
            __builder.AddAttribute(12, "class", "hi-nav-symbol");
            __builder.AddContent(13, Symbol);
            __builder.CloseElement();
            __builder.AddContent(14, " ");
            __builder.OpenElement(15, "span");
            __builder.AddAttribute(16, "class", "hi-nav-label");
            __builder.AddContent(17, Item.Label);
            __builder.CloseElement();
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenElement(18, "a");
            // An inactive item gets "hi-nav-link " with a trailing space, which leaves the class
            // list unchanged.
            __builder.AddAttribute(19, "class", "hi-nav-link " + (Item.IsActive ? "is-active" : null));
            __builder.AddAttribute(20, "href", SafeHref(Item.Href));
            // A null value makes Blazor omit the attribute, so only the active item is marked as
            // the current page.
            __builder.AddAttribute(21, "aria-current", Item.IsActive ? "page" : null);
            __builder.AddAttribute(22, "aria-label", AccessibleName);
            __builder.AddAttribute(23, "title", Item.Label);
            if (HiUrlPolicy.IsSafeAsset(Item.Icon))
            {
                __builder.OpenElement(24, "img");
                __builder.AddAttribute(25, "class", "hi-nav-symbol");
                __builder.AddAttribute(26, "src", Item.Icon);
                __builder.AddAttribute(27, "alt");
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(28, "span");
                __builder.AddAttribute(29, "class", "hi-nav-symbol");
                __builder.AddAttribute(30, "aria-hidden", "true");
                __builder.AddContent(31, Symbol);
                __builder.CloseElement();
            }
            __builder.AddContent(32, " ");
            __builder.AddMarkupContent(33, "\r\n    ");
            __builder.OpenElement(34, "span");
            __builder.AddAttribute(35, "class", "hi-nav-label");
            __builder.AddContent(36, Item.Label);
            __builder.CloseElement();
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
