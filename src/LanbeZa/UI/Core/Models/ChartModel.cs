namespace LanbeZa.UI.Core.Models;
/// <summary>The data a chart shows: one value per label in each series.</summary>
public sealed record ChartModel
{
    public IReadOnlyList<string> Labels { get; init; } = [];
    public IReadOnlyList<ChartSeries> Series { get; init; } = [];
    public string? Unit { get; init; }
    public string? Format { get; init; }
}
