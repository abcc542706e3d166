namespace LanbeZa.UI.Blazor.Components;
/// <summary>Renders a labeled menu button with accessible grouped commands.</summary>
/// <example>
/// <code language="cshtml">
///&lt;HiDropdownButton Text="@Text("Actions")" Actions="@HiMenuEntry.Create(HiAction.Create("edit"))" /&gt;
/// </code>
/// </example>
public sealed class HiDropdownButton : HiActionMenu { }
