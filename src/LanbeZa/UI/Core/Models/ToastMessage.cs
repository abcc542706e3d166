using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Core.Models;
/// <summary>A toast; showing one again under the same Id raises its OccurrenceCount.</summary>
public sealed record ToastMessage
{
    public string Id { get; init; } = $"toast-{Guid.NewGuid():N}";
    public HiSeverity Severity { get; init; }
    public string? Title { get; init; }
    public string Message { get; init; } = "";
    public int OccurrenceCount { get; init; } = 1;
    public IReadOnlyList<string> Details { get; init; } = [];
    public IReadOnlyList<HiToastAction> Actions { get; init; } = [];
}
