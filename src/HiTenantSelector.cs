/*
 * Parameters for a tenant picker over option items. The selected id may be null and is reported
 * through SelectedIdChanged and Changed. A label and the Allowed and Disabled flags come with it,
 * and Allowed defaults to true.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public partial class HiTenantSelector : HiComponentBase
{
    [Parameter] public IReadOnlyList<HiSelectOption> Options { get; set; } = [];
    [Parameter] public string? SelectedId { get; set; }
    [Parameter] public EventCallback<string?> SelectedIdChanged { get; set; }
    [Parameter] public EventCallback<string?> Changed { get; set; }
    [Parameter] public string? Label { get; set; }
    [Parameter] public bool Allowed { get; set; } = true;
    [Parameter] public bool Disabled { get; set; }
}
