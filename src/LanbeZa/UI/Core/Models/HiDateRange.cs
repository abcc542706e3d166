namespace LanbeZa.UI.Core.Models;
/// <summary>A range of dates; either end may be open.</summary>
public sealed record HiDateRange
{
    public DateOnly? Start { get; init; }
    public DateOnly? End { get; init; }
}
