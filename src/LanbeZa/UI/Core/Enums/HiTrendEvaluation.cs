namespace LanbeZa.UI.Core.Enums;
/// <summary>Whether a metric's movement is good or bad.</summary>
public enum HiTrendEvaluation { Neutral, Positive, Negative }
