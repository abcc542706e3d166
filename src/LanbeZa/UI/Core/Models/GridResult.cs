/*
 * Holds one loaded page: its rows, an optional total and paging hints for the next request.
 */
namespace LanbeZa.UI.Core.Models;
/// <summary>One page of grid rows.</summary>
public sealed record GridResult<TItem>
{
    public IReadOnlyList<TItem> Items { get; init; } = [];
    public long? TotalCount { get; init; }
    public bool HasMore { get; init; }
    public string? NextCursor { get; init; }
}
