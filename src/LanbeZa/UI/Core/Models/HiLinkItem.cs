/*
 * A text label with an optional target; Href may be null.
 */
namespace LanbeZa.UI.Core.Models;
/// <summary>A labelled link.</summary>
public sealed record HiLinkItem
{
    public string Label { get; init; } = "";
    public string? Href { get; init; }
}
