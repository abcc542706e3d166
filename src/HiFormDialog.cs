namespace LanbeZa.UI.Blazor.Components;
/// <summary>Form-oriented dialog using the shared focus and Escape behavior.</summary>
public sealed class HiFormDialog : HiDialog;
