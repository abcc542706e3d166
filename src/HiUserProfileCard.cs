/*
 * Wraps a user summary in a HiCard titled with the display name: the avatar, then the tenant name
 * as a paragraph when a tenant is set, then any content the caller supplies.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public class HiUserProfileCard : HiComponentBase
{
    [Parameter] public UserPresentation User { get; set; } = new();
    [Parameter] public TenantPresentation? Tenant { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiCard>(0);
        __builder.AddComponentParameter(9, "Localization", Localization);
        __builder.AddComponentParameter(1, "Title", User.DisplayName);
        // The card body is built as a fragment, so its order is fixed: avatar first, tenant
        // paragraph next, caller content last.
        __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 => {
            __builder2.OpenComponent<HiAvatar>(3);
            __builder2.AddComponentParameter(10, "Localization", Localization);
            __builder2.AddComponentParameter(4, "Name", User.DisplayName);
            __builder2.AddComponentParameter(5, "ImageUrl", User.AvatarUrl);
            __builder2.CloseComponent();
            // No tenant means no paragraph, not an empty one.
            if (Tenant is not null) { __builder2.OpenElement(6, "p"); __builder2.AddContent(7, Tenant.DisplayName); __builder2.CloseElement(); }
            __builder2.AddContent(8, ChildContent);
        }));
        __builder.CloseComponent();
    }
}
