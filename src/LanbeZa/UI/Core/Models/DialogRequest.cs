using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Core.Models;
/// <summary>A dialog to show; each request gets its own Id unless one is given.</summary>
public sealed record DialogRequest
{
    public string Id { get; init; } = $"dialog-{Guid.NewGuid():N}";
    public string Title { get; init; } = "";
    public string? Body { get; init; }
    public HiSeverity Severity { get; init; }
    public IReadOnlyList<HiDialogAction> Actions { get; init; } = [];
}
