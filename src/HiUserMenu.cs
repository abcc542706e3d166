/*
 * Shows the user's avatar next to an action menu labelled with the display name, and the tenant's
 * display name when a tenant is given. Choosing a menu option is forwarded unchanged to this
 * component's Changed callback, and Allowed controls whether the menu is enabled.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public class HiUserMenu : HiComponentBase
{
    [Parameter] public UserPresentation User { get; set; } = new();
    [Parameter] public TenantPresentation? Tenant { get; set; }
    [Parameter] public IReadOnlyList<HiActionItem> Options { get; set; } = [];
    [Parameter] public EventCallback<string> Changed { get; set; }
    [Parameter] public bool Allowed { get; set; } = true;
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "hi-user-menu");
        __builder.OpenComponent<HiAvatar>(2);
        // The same Localization is handed to both child components.
        __builder.AddComponentParameter(12, "Localization", Localization);
        __builder.AddComponentParameter(3, "Name", User.DisplayName);
        __builder.AddComponentParameter(4, "ImageUrl", User.AvatarUrl);
        __builder.CloseComponent();
        __builder.OpenComponent<HiActionMenu>(5);
        __builder.AddComponentParameter(13, "Localization", Localization);
        __builder.AddComponentParameter(6, "Label", User.DisplayName);
        __builder.AddComponentParameter(7, "Items", Options);
        // Wraps Changed in a new callback with this component as receiver, so the chosen value
        // reaches the parent through HiActionMenu's Selected.
        __builder.AddComponentParameter(8, "Selected", EventCallback.Factory.Create<string>(this, Changed));
        // Allowed is inverted, so false disables the whole menu.
        __builder.AddComponentParameter(9, "Disabled", !Allowed);
        __builder.CloseComponent();
        // Without a tenant no span is rendered.
        if (Tenant is not null)
        {
            __builder.OpenElement(10, "span");
            __builder.AddContent(11, Tenant.DisplayName);
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
