namespace LanbeZa.UI.Core.Validation;
/// <summary>
/// Declares no members; it only gives the LanbeZa.UI.Core.Validation namespace a type.
/// </summary>
internal sealed class NamespaceMarker;
