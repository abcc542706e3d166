using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Core.Models;
/// <summary>Checks chart models and gives the copy that is rendered and drawn.</summary>
public static class HiChartData
{
    /// <summary>
    /// Throws ArgumentException for a model the chart can't show: a series with fewer values than
    /// there are labels, a value that is not a finite number, or a negative value in a pie or
    /// doughnut.
    /// </summary>
    public static void Validate(ChartModel model, HiChartOptions options, HiChartKind kind)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(options);
        if (!Enum.IsDefined(kind)) throw new ArgumentOutOfRangeException(nameof(kind));
        foreach (var series in model.Series)
        {
            if (series.Values.Count < model.Labels.Count) throw new ArgumentException($"Series '{series.Label}' needs one value per label.", nameof(model));
            if (series.Values.Any(value => value is { } number && !double.IsFinite(number))) throw new ArgumentException($"Series '{series.Label}' holds a value that is not a finite number.", nameof(model));
            if (kind is HiChartKind.Pie or HiChartKind.Doughnut && series.Values.Any(value => value < 0)) throw new ArgumentException($"A {kind} chart can't show negative values.", nameof(model));
        }
    }
    /// <summary>A copy whose series hold exactly one value per label.</summary>
    public static ChartModel Normalize(ChartModel model) => model with
    {
        Labels = model.Labels.ToArray(),
        Series = model.Series.Select(series => series with { Values = series.Values.Take(model.Labels.Count).ToArray() }).ToArray()
    };
}
