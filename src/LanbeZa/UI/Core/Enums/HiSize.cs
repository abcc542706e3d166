namespace LanbeZa.UI.Core.Enums;
/// <summary>A component size; its lowercased name becomes the hi-size-* class.</summary>
public enum HiSize { Small, Medium, Large }
