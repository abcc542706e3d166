namespace LanbeZa.UI.Core.Models;
/// <summary>A grid page request. Two queries are equal when their values are, lists included.</summary>
public sealed record GridQuery
{
    public int Page { get; init; } = 1;
    public int PageSize { get; init; } = 25;
    public string? Cursor { get; init; }
    public IReadOnlyList<GridSort> Sorts { get; init; } = [];
    public IReadOnlyList<GridFilter> Filters { get; init; } = [];
    /// <summary>A copy with Page at least 1 and PageSize within 1..maxPageSize.</summary>
    public GridQuery Normalize(int maxPageSize = 100) => this with { Page = Math.Max(1, Page), PageSize = Math.Clamp(PageSize, 1, Math.Max(1, maxPageSize)) };
    public bool Equals(GridQuery? other) => other is not null && Page == other.Page && PageSize == other.PageSize && Cursor == other.Cursor && Sorts.SequenceEqual(other.Sorts) && Filters.SequenceEqual(other.Filters);
    public override int GetHashCode() => HashCode.Combine(Page, PageSize, Cursor, Sorts.Count, Filters.Count);
}
