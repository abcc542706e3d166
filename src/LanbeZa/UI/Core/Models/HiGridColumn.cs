/*
 * Pairs a field key with its heading text and a sortable flag.
 */
namespace LanbeZa.UI.Core.Models;
/// <summary>A grid column.</summary>
public sealed record HiGridColumn
{
    public string Key { get; init; } = "";
    public string Label { get; init; } = "";
    public bool Sortable { get; init; }
}
