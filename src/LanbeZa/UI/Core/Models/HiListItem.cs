/*
 * Carries an entry's Id, optional link, title and optional description for display.
 */
namespace LanbeZa.UI.Core.Models;
/// <summary>An entry of a HiList.</summary>
public sealed record HiListItem
{
    public string Id { get; init; } = "";
    public string? Href { get; init; }
    public string Title { get; init; } = "";
    public string? Description { get; init; }
}
