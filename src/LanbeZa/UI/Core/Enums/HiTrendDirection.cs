namespace LanbeZa.UI.Core.Enums;
/// <summary>Which way a metric moved.</summary>
public enum HiTrendDirection { Flat, Up, Down }
