namespace LanbeZa.UI.Core.Models;
/// <summary>The outcome of resolving local date-time text in a time zone.</summary>
public sealed record HiDateTimeResolution
{
    public DateTimeOffset? Value { get; init; }
    public bool IsValid { get; init; }
    /// <summary>The text key of the error, or null when valid.</summary>
    public string? ErrorKey { get; init; }
    /// <summary>The offsets an ambiguous local time can take.</summary>
    public IReadOnlyList<DateTimeOffset> Choices { get; init; } = [];
}
