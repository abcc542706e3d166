namespace LanbeZa.UI.Blazor;
/// <summary>
/// Declares no members; it only gives the LanbeZa.UI.Blazor namespace a type.
/// </summary>
internal sealed class NamespaceMarker;
