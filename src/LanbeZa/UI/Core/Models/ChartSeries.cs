namespace LanbeZa.UI.Core.Models;
/// <summary>A named series of chart values; a null value is a gap.</summary>
public sealed record ChartSeries
{
    public string Label { get; init; } = "";
    public IReadOnlyList<double?> Values { get; init; } = [];
}
