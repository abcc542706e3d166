/*
 * Parameters for a card that shows one tenant, with optional child content.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public partial class HiTenantCard : HiComponentBase
{
    [Parameter] public TenantPresentation Tenant { get; set; } = new();
    [Parameter] public RenderFragment? ChildContent { get; set; }
}
