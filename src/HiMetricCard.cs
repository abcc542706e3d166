namespace LanbeZa.UI.Blazor.Components;

/// <summary>Accessible metric card compatibility alias for the shared KPI primitive.</summary>
public sealed class HiMetricCard : HiKpiCard;
