namespace LanbeZa.UI.Core.Enums;
/// <summary>The role of a dialog action; only Cancel dismisses the dialog.</summary>
public enum HiDialogActionKind { Primary, Secondary, Neutral, Cancel, Destructive }
