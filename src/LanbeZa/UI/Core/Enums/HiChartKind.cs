namespace LanbeZa.UI.Core.Enums;
/// <summary>The kind of chart the script module draws.</summary>
public enum HiChartKind { Line, Bar, Pie, Doughnut, Gauge, Heatmap, Sparkline, TimeSeries }
