namespace LanbeZa.UI.Core.Models;
/// <summary>How a dialog was completed: by an action, or cancelled.</summary>
public sealed record DialogResult
{
    public string DialogId { get; init; } = "";
    public string? ActionId { get; init; }
    public bool Cancelled { get; init; }
}
