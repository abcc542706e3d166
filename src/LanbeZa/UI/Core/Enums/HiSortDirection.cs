namespace LanbeZa.UI.Core.Enums;
/// <summary>A sort direction; a null direction is unsorted.</summary>
public enum HiSortDirection { Ascending, Descending }
