namespace LanbeZa.UI.Core.Models;
/// <summary>A labelled value, with optional children, shown by the key/value views.</summary>
public sealed record HiKeyValueItem
{
    public string Key { get; init; } = "";
    public string Label { get; init; } = "";
    public string? Value { get; init; }
    public DateTimeOffset? Timestamp { get; init; }
    public IReadOnlyList<HiKeyValueItem> Children { get; init; } = [];
}
