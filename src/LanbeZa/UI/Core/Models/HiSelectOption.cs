namespace LanbeZa.UI.Core.Models;
/// <summary>An option of a select, radio group or selector.</summary>
public sealed record HiSelectOption
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public bool Disabled { get; init; }
}
