namespace LanbeZa.UI.Core.Enums;
/// <summary>How serious a message is; its lowercased name becomes the hi-severity-* class.</summary>
public enum HiSeverity { None, Info, Warning, Error, Validation }
