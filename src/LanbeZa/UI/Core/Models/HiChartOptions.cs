namespace LanbeZa.UI.Core.Models;
/// <summary>Options passed to chart validation and to the script module.</summary>
public sealed record HiChartOptions;
