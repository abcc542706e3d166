namespace LanbeZa.UI.Core.Accessibility;
/// <summary>
/// Declares no members; it only gives the LanbeZa.UI.Core.Accessibility namespace a type.
/// </summary>
internal sealed class NamespaceMarker;
