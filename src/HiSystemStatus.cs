namespace LanbeZa.UI.Blazor.Components;

/// <summary>Accessible current system status.</summary>
public sealed class HiSystemStatus : HiAlert
{
}
