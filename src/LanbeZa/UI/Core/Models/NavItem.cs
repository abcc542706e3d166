/*
 * Describes one navigation entry and its state; Children holds further NavItems, so entries form a
 * tree of any depth.
 */
namespace LanbeZa.UI.Core.Models;
/// <summary>A navigation entry, with optional children.</summary>
public sealed record NavItem
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public string? Href { get; init; }
    public string? Icon { get; init; }
    public bool IsActive { get; init; }
    public bool IsDisabled { get; init; }
    public IReadOnlyList<NavItem> Children { get; init; } = [];
}
