namespace LanbeZa.UI.Core.Models;
/// <summary>An action offered by a menu, button group or quick-action list.</summary>
public sealed record HiActionItem
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public string? Href { get; init; }
    public bool Disabled { get; init; }
    public bool IsDestructive { get; init; }
}
