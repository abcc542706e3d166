using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Core.Models;
/// <summary>A notification shown by the notification bell and panel.</summary>
public sealed record NotificationItem
{
    public string Id { get; init; } = "";
    public string Title { get; init; } = "";
    public string? Body { get; init; }
    public bool IsRead { get; init; }
    public HiSeverity Severity { get; init; }
    public DateTimeOffset? Timestamp { get; init; }
}
