namespace LanbeZa.UI.Core.Charts;
/// <summary>
/// Declares no members; it only gives the LanbeZa.UI.Core.Charts namespace a type.
/// </summary>
internal sealed class NamespaceMarker;
