using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Core.Models;
/// <summary>A sort on one grid field.</summary>
public sealed record GridSort
{
    public string Field { get; init; } = "";
    public HiSortDirection Direction { get; init; }
}
