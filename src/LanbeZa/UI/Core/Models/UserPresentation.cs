namespace LanbeZa.UI.Core.Models;
/// <summary>How a user is shown.</summary>
public sealed record UserPresentation
{
    public string DisplayName { get; init; } = "";
    public string? AvatarUrl { get; init; }
}
