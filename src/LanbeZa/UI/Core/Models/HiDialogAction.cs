using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Core.Models;
/// <summary>An action button of a dialog.</summary>
public sealed record HiDialogAction
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public HiDialogActionKind Kind { get; init; }
}
