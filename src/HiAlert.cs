namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Adds no members: an alert is a HiBanner, which renders hi-alert, under the name its callers use.
/// </summary>
public class HiAlert : HiBanner { }
