namespace LanbeZa.UI.Core.Models;
/// <summary>Optional label overrides for the identity forms.</summary>
public sealed record HiIdentityLabels
{
    public string? Email { get; init; }
    public string? Password { get; init; }
    public string? ConfirmPassword { get; init; }
    public string? RememberMe { get; init; }
    public string? Submit { get; init; }
}
