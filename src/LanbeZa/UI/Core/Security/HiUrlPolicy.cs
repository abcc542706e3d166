using System.Text.RegularExpressions;

namespace LanbeZa.UI.Core.Security;
/// <summary>
/// Decides which URLs may be rendered. Relative URLs pass; an absolute one passes only with an
/// allowed scheme, so javascript:, data:, vbscript: and the like never do.
/// </summary>
public static partial class HiUrlPolicy
{
    public static bool IsSafeLink(string? url) => IsSafe(url, "http", "https", "mailto", "tel");
    public static bool IsSafeAsset(string? url) => IsSafe(url, "http", "https");
    /// <summary>Control characters are refused, since browsers drop them inside a scheme name.</summary>
    private static bool IsSafe(string? url, params string[] schemes)
    {
        if (string.IsNullOrWhiteSpace(url) || url.Any(char.IsControl)) return false;
        var match = Scheme().Match(url.Trim());
        return !match.Success || schemes.Contains(match.Groups[1].Value, StringComparer.OrdinalIgnoreCase);
    }
    [GeneratedRegex("^([a-zA-Z][a-zA-Z0-9+.-]*):")]
    private static partial Regex Scheme();
}
