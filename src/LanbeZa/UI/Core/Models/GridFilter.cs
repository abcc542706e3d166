namespace LanbeZa.UI.Core.Models;
/// <summary>A filter on one grid field.</summary>
public sealed record GridFilter
{
    public string Field { get; init; } = "";
    public string Value { get; init; } = "";
}
