/*
 * Adds nothing to HiBanner; it only seals it under its own name.
 */
namespace LanbeZa.UI.Blazor.Components;

public sealed class HiMaintenanceBanner : HiBanner { }
