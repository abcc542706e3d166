namespace LanbeZa.UI.Core.Enums;
/// <summary>A button's visual variant.</summary>
public enum HiVariant { Primary, Secondary, Danger }
