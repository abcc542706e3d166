using LanbeZa.UI.Core.Models;
using LanbeZa.UI.Core.Options;
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Navigation sidebar consuming the same navigation model as the navigation menu.</summary>
public class HiSidebar : HiComponentBase
{
    /// <summary>Gets or sets optional brand metadata rendered before navigation.</summary>
    [Parameter] public BrandingOptions? Branding { get; set; }

    /// <summary>Gets or sets navigation entries.</summary>
    [Parameter] public IReadOnlyList<NavItem> Items { get; set; } = Array.Empty<NavItem>();

    /// <summary>Gets or sets whether the mobile sidebar is open.</summary>
    [Parameter] public bool Open { get; set; }

    /// <summary>Gets or sets whether the desktop sidebar uses icon-only presentation.</summary>
    [Parameter] public bool Collapsed { get; set; }

    /// <summary>Gets or sets the accessible label for the navigation landmark.</summary>
    [Parameter] public string? Label { get; set; }

    /// <summary>Gets or sets custom content rendered before navigation.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "aside");
        __builder.AddAttribute(1, "id", Id);
        // A null in string concatenation adds nothing. Open with Collapsed false passes
        // "hi-sidebar is-open " to Css.
        __builder.AddAttribute(2, "class", Css("hi-sidebar " + (Open ? "is-open" : null) + " " + (Collapsed ? "is-collapsed" : null)));
        __builder.AddMultipleAttributes(3, SafeAttributes);
        // The logo renders only when branding options are supplied.
        if (Branding != null)
        {
            __builder.OpenComponent<HiBrandLogo>(4);
            __builder.AddComponentParameter(11, "Localization", Localization);
            __builder.AddComponentParameter(5, "Branding", Branding);
            __builder.CloseComponent();
        }
        __builder.AddContent(6, ChildContent);
        __builder.AddMarkupContent(7, "\r\n  ");
        // Items and Label go unchanged to HiNavMenu, which renders the navigation landmark.
        __builder.OpenComponent<HiNavMenu>(8);
        __builder.AddComponentParameter(12, "Localization", Localization);
        __builder.AddComponentParameter(9, "Items", Items);
        __builder.AddComponentParameter(10, "Label", Label);
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
