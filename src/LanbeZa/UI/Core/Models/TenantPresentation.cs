namespace LanbeZa.UI.Core.Models;
/// <summary>How a tenant is shown.</summary>
public sealed record TenantPresentation
{
    public string DisplayName { get; init; } = "";
}
