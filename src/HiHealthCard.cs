namespace LanbeZa.UI.Blazor.Components;

/// <summary>Renders an accessible service or asset health card.</summary>
public sealed class HiHealthCard : HiKpiCard
{
}
