namespace LanbeZa.UI.Core.Models;
/// <summary>An action button of a toast.</summary>
public sealed record HiToastAction
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public bool Disabled { get; init; }
}
