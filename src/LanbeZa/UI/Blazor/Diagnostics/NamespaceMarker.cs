namespace LanbeZa.UI.Blazor.Diagnostics;
/// <summary>
/// Declares no members; it only gives the LanbeZa.UI.Blazor.Diagnostics namespace a type.
/// </summary>
internal sealed class NamespaceMarker;
