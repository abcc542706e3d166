namespace LanbeZa.UI.Core.Services;
/// <summary>The state of a character counter: "error", "warning" or "within".</summary>
public static class HiCharacterCounter
{
    /// <summary>
    /// "error" over the limit, "warning" at or above warningRatio × limit, else "within"; without a
    /// count or a limit the state is "within". A negative count, a limit below 1 or a ratio
    /// outside 0..1 throws.
    /// </summary>
    public static string State(int? count, int? limit, decimal warningRatio)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(count ?? 0, nameof(count));
        ArgumentOutOfRangeException.ThrowIfLessThan(limit ?? 1, 1, nameof(limit));
        if (warningRatio is <= 0 or > 1) throw new ArgumentOutOfRangeException(nameof(warningRatio));
        if (count is not { } used || limit is not { } max) return "within";
        return used > max ? "error" : used >= warningRatio * max ? "warning" : "within";
    }
}
